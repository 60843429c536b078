/*
 * PlayMaker action that branches on the config.CanPurchase value of the LevelBlocker on blocker.
 * It sends passEvent when that value is true and failEvent otherwise.
 */
using UnityEngine;

namespace GarleLin {
    [HutongGames.PlayMaker.ActionCategory("GarleLin")]
    public class CanPurchaseLevel : HutongGames.PlayMaker.FsmStateAction {
        [HutongGames.PlayMaker.RequiredField]
        [HutongGames.PlayMaker.CheckForComponent(typeof(LevelBlocker))]
        public HutongGames.PlayMaker.FsmGameObject blocker;

        public HutongGames.PlayMaker.FsmEvent passEvent;
        public HutongGames.PlayMaker.FsmEvent failEvent;

        public override void OnEnter () {
            // The attributes require a LevelBlocker on blocker, and it is looked up again each
            // time the state is entered.
            if (this.blocker.Value.GetComponent<LevelBlocker>().config.CanPurchase) {
                this.Fsm.Event(this.passEvent);
            } else {
                this.Fsm.Event(this.failEvent);
            }
        }
    }
}
