/*
 * Asset that gives the gem price of a continue: either a flat price or one that grows linearly
 * with the number of continues already used.
 */
using UnityEngine;

namespace GarleLin {
	[System.Serializable]
	[CreateAssetMenu(menuName = "GarleLin/ContinueConfig")]
	public class ContinueConfig : ScriptableObject {
		public int initialGemCost;
		public bool isIncremental;
		[EasyEditor.Visibility("isIncremental", true)]
		public int gemIncrement;

		public int GetGemCost(int continueCount) {
			if (isIncremental) {
				// For example, initialGemCost 10, gemIncrement 5 and continueCount 2 give 10 + 2*5
				// = 20. No cap is applied.
				return initialGemCost + (continueCount * gemIncrement);
			} else {
				return initialGemCost;
			}
		}
	}
}
