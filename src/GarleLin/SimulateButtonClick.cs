/*
 * PlayMaker action that invokes the onClick listeners of the Button on the given object directly,
 * without checking whether it is interactable, then finishes.
 */
using UnityEngine;
using UnityEngine.UI;

using HutongGames.PlayMaker;

namespace GarleLin {
	[ActionCategory("GarleLin")]
	public class SimulateButtonClick : FsmStateAction {
		public FsmGameObject button;

		public override void OnEnter() {
			this.button.Value.GetComponent<Button>().onClick.Invoke();
			Finish();
		}
	}
}
