using UnityEngine;
using MadLevelManager;

namespace GarleLin {
	using HutongGames.PlayMaker;
	using com.ootii.Messages;

	[ActionCategory("GarleLin")]
	public class HasFreshUnlockedLevel : FsmStateAction {
		public FsmEvent pass;
		public FsmEvent fail;

		public override void OnEnter() {
			var freshLocked = MadLevelProfile.GetProfileString(MadLayout.FreshUnlockedLevelProperty);
			// Null and empty both mean no fresh level; MapDemo.Reset writes empty.
			if (freshLocked != null && freshLocked != string.Empty) {
				Fsm.Event(pass);
			} else {
				Fsm.Event(fail);
			}

			Finish();
		}
	}
}
