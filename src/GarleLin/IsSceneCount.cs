/*
 * PlayMaker action that sends loadedEvent when exactly targetSceneCount scenes are loaded, and
 * finishes either way.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using HutongGames.PlayMaker;

namespace GarleLin {
	[ActionCategory("GarleLin")]
	public class IsSceneCount : FsmStateAction {
		public int targetSceneCount;
		public FsmEvent loadedEvent;

		public override void OnEnter() {
			if (SceneManager.sceneCount == targetSceneCount) {
				Fsm.Event(loadedEvent);
			}

			Finish();
		}
	}
}
