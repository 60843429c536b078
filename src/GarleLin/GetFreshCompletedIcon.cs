/*
 * PlayMaker action that stores in icon the game object of the current layout's icon. That icon
 * belongs to the level whose name is saved under the Fresh_Completed_Level profile key.
 */
using UnityEngine;

namespace GarleLin {
	using HutongGames.PlayMaker;
	using com.ootii.Messages;
	using MadLevelManager;

	[ActionCategory("GarleLin")]
	public class GetFreshCompletedIcon : FsmStateAction {
		public FsmGameObject icon;

		public override void OnEnter() {
			icon.Value = MadLayout.currentLayout
				.GetIcon(MadLevelProfile.GetProfileString("Fresh_Completed_Level")).gameObject;

			Finish();
		}
	}
}
