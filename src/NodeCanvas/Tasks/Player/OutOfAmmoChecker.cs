using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using Probinsyano2;

namespace NodeCanvas.Tasks.Player{

	/// <summary>
	/// Condition that passes only while the bound reloader reports it has no ammo left.
	/// </summary>
	[Category("AP2/Player")]
	public class OutOfAmmoChecker : ConditionTask {

		public BBParameter<WeaponReloader> weaponReloader;

		/// <summary>
		/// Assumes the weaponReloader binding is set, since its value is read without a null check.
		/// </summary>
		protected override bool OnCheck() {
			if (weaponReloader.value.isOutOfAmmo == true) {
				return true;
			}
			else {
				return false;
			}
		}
	}

}
