/*
 * PlayMaker action that branches on config.CanUnlockNow of the LevelBlocker on blocker. It sends
 * passEvent when unlocking is allowed, or failEvent followed by Finish.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace GarleLin {
	[ActionCategory("GarleLin")]
	public class CanUnlockLevel : FsmStateAction {
		[RequiredField]
		[CheckForComponent(typeof(LevelBlocker))]
		public FsmGameObject blocker;

		public FsmEvent passEvent;
		public FsmEvent failEvent;

		public override void OnEnter() {
			if (this.blocker.Value.GetComponent<LevelBlocker>().config.CanUnlockNow) {
				Fsm.Event(passEvent);
			} else {
                this.Fsm.Event(this.failEvent);
                // Only the fail path calls Finish.
                Finish();
            }
		}
	}
}
