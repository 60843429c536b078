/*
 * PlayMaker action that checks the profile string under MadLayout.FreshCompletedLevelProperty. It
 * sends pass when the string is non-empty and fail when it is null or empty, then finishes either
 * way.
 */
using UnityEngine;
using MadLevelManager;

namespace GarleLin {
	using HutongGames.PlayMaker;
	using com.ootii.Messages;

	[ActionCategory("GarleLin")]
	public class HasFreshCompletedLevel : FsmStateAction {
		public FsmEvent pass;
		public FsmEvent fail;
		
		public override void OnEnter() {
			var freshCompleted = MadLevelProfile.GetProfileString(MadLayout.FreshCompletedLevelProperty);
			if (freshCompleted != null && freshCompleted != string.Empty) {
				Fsm.Event(pass);
			} else {
				Fsm.Event(fail);
			}

			Finish();
		}
	}
}
