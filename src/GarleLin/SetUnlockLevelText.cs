/*
 * PlayMaker action that writes the unlock message from the config of the LevelBlocker on blocker
 * into messageText, then finishes.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace GarleLin {
	[ActionCategory("GarleLin")]
	public class SetUnlockLevelText : FsmStateAction {
		[RequiredField]
		[CheckForComponent(typeof(LevelBlocker))]
		public FsmGameObject blocker;

		public FsmString messageText;

		public override void OnEnter() {
			this.messageText.Value = this.blocker.Value.GetComponent<LevelBlocker>().config.GetUnlockLevelMessage();
            Finish();
		}
	}
}
