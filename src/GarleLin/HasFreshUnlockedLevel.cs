using UnityEngine;
using MadLevelManager;

namespace GarleLin {
	using HutongGames.PlayMaker;
	using com.ootii.Messages;

	[ActionCategory("GarleLin")]
	public class HasFreshUnlockedLevel : FsmStateAction {
		public FsmEvent pass;
		public FsmEvent fail;

		/// <summary>
		/// PlayMaker action that checks the profile string under
		/// MadLayout.FreshUnlockedLevelProperty. It sends pass when the string is non-empty and
		/// fail when it is null or empty, then finishes either way.
		/// </summary>
		public override void OnEnter() {
			var freshUnlocked = MadLevelProfile.GetProfileString(MadLayout.FreshUnlockedLevelProperty);
			if (freshUnlocked != null && freshUnlocked != string.Empty) {
				Fsm.Event(pass);
			} else {
				Fsm.Event(fail);
			}

			Finish();
		}
	}
}
