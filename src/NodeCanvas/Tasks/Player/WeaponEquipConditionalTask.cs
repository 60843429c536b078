/*
 * Condition task that succeeds while the bound equip's isTimeUp flag is true; WeaponEquipTask
 * clears that flag after switching weapons.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using Probinsyano2;

namespace NodeCanvas.Tasks.Player{

	[Category("AP2/Player")]
	public class WeaponEquipConditionalTask : ConditionTask {

		public BBParameter<WeaponEquip> playerEquip;

		protected override bool OnCheck() {
			if (playerEquip.value.isTimeUp == true) {
				return true;
			} else {
				return false;
			}
		}

	}

}
