/*
 * PlayMaker action that copies price from the config of the LevelBlocker on blocker into the price
 * variable, then finishes.
 */
using UnityEngine;

namespace GarleLin {
    public class GetLevelBlockerPrice : HutongGames.PlayMaker.FsmStateAction {
        [HutongGames.PlayMaker.RequiredField]
        [HutongGames.PlayMaker.CheckForComponent(typeof(LevelBlocker))]
        public HutongGames.PlayMaker.FsmGameObject blocker;

        public HutongGames.PlayMaker.FsmInt price;

        public override void OnEnter () {
            // The value is read on each entry, so a changed config shows up the next time the
            // state runs.
            price.Value = this.blocker.Value.GetComponent<LevelBlocker>().config.price;
            Finish();
        }
    }
}
