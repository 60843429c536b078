/*
 * Action task that hides the currently equipped weapon, equips the weapon at index 0, and clears
 * isTimeUp so the matching condition stops succeeding.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using Probinsyano2;

namespace NodeCanvas.Tasks.Player{

	[Category("AP2/Player")]
	public class WeaponEquipTask : ActionTask {

		public BBParameter<WeaponEquip> playerEquip;

		protected override void OnExecute() {
			playerEquip.value.currentWeapon.gameObject.SetActive (false);
			playerEquip.value.SetWeapon (0);
			playerEquip.value.isTimeUp = false;
			EndAction (true);
		}
	}
}
