/*
 * PlayMaker action that stores in icon the game object of the current layout's icon. That icon
 * belongs to the level whose name is saved under the Fresh_Unlocked_Level profile key.
 */
using UnityEngine;

namespace GarleLin {
	using HutongGames.PlayMaker;
	using com.ootii.Messages;
	using MadLevelManager;

	[ActionCategory("GarleLin")]
	public class GetFreshUnlockedIcon : FsmStateAction {
		public FsmGameObject icon;

		public override void OnEnter() {
			icon.Value = MadLayout.currentLayout
				.GetIcon(MadLevelProfile.GetProfileString("Fresh_Unlocked_Level")).gameObject;

			Finish();
		}
	}
}
