/*
 * Action task that fires one continuous-mode shot per execution; the shooter latches the loop
 * sound on a hold's first shot. It succeeds immediately.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using Probinsyano2;

namespace NodeCanvas.Tasks.Player{

	[Category("AP2/Player")]
	public class ShootContinuouslyActionTask : ActionTask {

		[RequiredField]
		public BBParameter<PlayerWeaponShooter> weaponShooter;
		public BBParameter<WeaponType> weaponType;

		protected override void OnExecute() {
			weaponShooter.value.ShootContinuously (weaponType.value);
			EndAction (true);
		}
	}
}
