/*
 * PlayMaker action that writes the purchase message from the config of the LevelBlocker on blocker
 * into messageText, then finishes.
 */
using UnityEngine;

namespace GarleLin {
    [HutongGames.PlayMaker.ActionCategory("GarleLin")]
    public class SetPurchaseLevelText : HutongGames.PlayMaker.FsmStateAction {
        [HutongGames.PlayMaker.RequiredField]
        [HutongGames.PlayMaker.CheckForComponent(typeof(LevelBlocker))]
        public HutongGames.PlayMaker.FsmGameObject blocker;

        public HutongGames.PlayMaker.FsmString messageText;

        public override void OnEnter () {
            // The message is built at entry time, so it reflects the config's state at that
            // moment.
            this.messageText.Value = this.blocker.Value.GetComponent<LevelBlocker>().config.GetPurchaseLevelMessage();
            Finish();
        }
    }
}
