/*
 * PlayMaker action that stores in icon the current layout's icon for the level that MadTools
 * reports as last completed. The icon is looked up by that level's name.
 */
using UnityEngine;

namespace GarleLin {
	using HutongGames.PlayMaker;
	using com.ootii.Messages;
	using MadLevelManager;

	[ActionCategory("GarleLin")]
	public class GetLastCompletedIcon : FsmStateAction {
		public FsmGameObject icon;

		public override void OnEnter() {
			icon.Value = MadLayout.currentLayout
				.GetIcon(MadTools.GetLastCompletedLevel().name).gameObject;

			Finish();
		}
	}
}
