/*
 * Action task that toggles running-shoot mode: it first stops the shooter's continuous weapon
 * sound, then copies the blackboard flag into both the shooter and the player controller, and ends
 * successfully.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using Probinsyano2;


namespace NodeCanvas.Tasks.Player{

	[Category("AP2/Player")]
	public class RunningShootingActionTask : ActionTask {

		[RequiredField]
		public BBParameter<PlayerWeaponShooter> weaponShooter;
		public BBParameter<PlayerController> playerController;
		public BBParameter<bool> isRunningShooting;

		protected override void OnExecute() {
			weaponShooter.value.StopContinuousSFX ();
			weaponShooter.value.isShootingRunning = isRunningShooting.value;
			playerController.value.isRunningShoot = isRunningShooting.value;
			EndAction (true);
		}
	}
}
