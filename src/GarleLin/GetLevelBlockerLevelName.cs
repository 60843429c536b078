/*
 * PlayMaker action that copies levelName from the config of the LevelBlocker on blocker into the
 * levelName variable, then finishes.
 */
using UnityEngine;

namespace GarleLin {
    public class GetLevelBlockerLevelName : HutongGames.PlayMaker.FsmStateAction {
        [HutongGames.PlayMaker.RequiredField]
        [HutongGames.PlayMaker.CheckForComponent(typeof(LevelBlocker))]
        public HutongGames.PlayMaker.FsmGameObject blocker;

        public HutongGames.PlayMaker.FsmString levelName;

        public override void OnEnter () {
            // The value is read on each entry, so a changed config shows up the next time the
            // state runs.
            levelName.Value = this.blocker.Value.GetComponent<LevelBlocker>().config.levelName;
            Finish();
        }
    }
}
