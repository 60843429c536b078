/*
 * Action task that fires one shot of the bound weapon type through the shooter, then succeeds at
 * once.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using Probinsyano2;

namespace NodeCanvas.Tasks.Player{

	[Category("AP2/Player")]
	public class ShootActionTask : ActionTask {

		[RequiredField]
		public BBParameter<PlayerWeaponShooter> weaponShooter;
		public BBParameter<WeaponType> weaponType;

		protected override void OnExecute() {
			weaponShooter.value.Shoot (weaponType.value);
			EndAction (true);
		}
	}
}
