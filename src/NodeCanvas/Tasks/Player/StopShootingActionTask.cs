/*
 * Action task that ends the shooter's continuous-fire hold, resetting its hold state and stopping
 * the loop sound, then succeeds.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using Probinsyano2;

namespace NodeCanvas.Tasks.Player{

	[Category("AP2/Player")]
	public class StopShootingActionTask : ActionTask {

		[RequiredField]
		public BBParameter<PlayerWeaponShooter> weaponShooter;
	
		protected override void OnExecute() {
			weaponShooter.value.StopShootContinuously ();
			EndAction (true);
		}
	}
}
