/*
 * PlayMaker action that sets a LevelBlocker's state by name. An exact match of Unblocked, Blocked
 * or Active calls the matching setter, any other string changes nothing, and the action then
 * finishes.
 */
using UnityEngine;

namespace GarleLin {
    [HutongGames.PlayMaker.ActionCategory("GarleLin")]
    public class ChangeBlockerState : HutongGames.PlayMaker.FsmStateAction {
        [HutongGames.PlayMaker.RequiredField]
        [HutongGames.PlayMaker.CheckForComponent(typeof(LevelBlocker))]
        public HutongGames.PlayMaker.FsmGameObject blocker;

        public HutongGames.PlayMaker.FsmString state;

        public override void OnEnter () {
            // The comparisons are case-sensitive and checked one after another. For a given value,
            // at most one branch can match.
            if (this.state.Value == "Unblocked") {
                this.blocker.Value.GetComponent<LevelBlocker>().SetUnblocked();
            }

            if (this.state.Value == "Blocked") {
                this.blocker.Value.GetComponent<LevelBlocker>().SetBlocked();                
            }

            if (this.state.Value == "Active") {
                this.blocker.Value.GetComponent<LevelBlocker>().SetActive();
            }

            Finish();
        }
    }
}
