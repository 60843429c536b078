/*
 * Action task that asks the shooter for a projectile shot, which sends only a muzzle flash message
 * and only while shooting isn't stopped.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using Probinsyano2;

namespace NodeCanvas.Tasks.Player{

	[Category("AP2/Player")]
	public class ShootProjectileActionTask : ActionTask {

		[RequiredField]
		public BBParameter<PlayerWeaponShooter> weaponShooter;
		public BBParameter<WeaponType> weaponType;

		protected override void OnExecute() {
			weaponShooter.value.ShootProjectile (weaponType.value);
			EndAction (true);
		}
	}
}
