/*
 * Singleton that counts continues and asks ContinueConfig for the price at the current count.
 */
using UnityEngine;

namespace GarleLin {
	public class ContinueManager : Singleton<ContinueManager> {
		[SerializeField] private ContinueConfig config;
		[SerializeField] int continueCount = 0;
		[SerializeField] int currentGemCost;

		void Awake() {
			currentGemCost = config.GetGemCost(continueCount);
		}

		/// <summary>
		/// Recomputes the price from continueCount on every read instead of using currentGemCost,
		/// so it reflects Reset at once.
		/// </summary>
		public int GemCost {
			get {
				return config.GetGemCost(continueCount);
			}
		}

		[EasyEditor.Inspector]
		public void Continue() {
			continueCount++;
			currentGemCost = config.GetGemCost(continueCount);
		}

		[EasyEditor.Inspector]
		public void Reset() {
			// Only the count is cleared. currentGemCost keeps its old value until the next
			// Continue.
			continueCount = 0;
		}
	}
}
