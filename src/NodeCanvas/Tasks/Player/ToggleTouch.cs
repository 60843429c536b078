/*
 * Action task that sets touch input on the bound controller and the static shooting flag, which
 * all PlayerController instances share, to one value.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using Probinsyano2;


namespace NodeCanvas.Tasks.Player{

	[Category("AP2/Player")]
	public class ToggleTouch : ActionTask {

		public BBParameter<PlayerController> playerController;
		public BBParameter<bool> enable;

		protected override void OnExecute() {
			playerController.value.isTouchEnabled = enable.value;
			PlayerController.isShootingEnabled = enable.value;
			EndAction (true);
		}
	}
}
