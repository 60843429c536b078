/*
 * Condition task that succeeds exactly when the bound blackboard boolean is true and fails for any
 * other value.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Player{

	[Category("AP2/Player")]
	public class ProjectileHitChecker : ConditionTask {

		public BBParameter<bool> isProjectileHit;

		protected override bool OnCheck() {
			if (isProjectileHit.value == true) {
				return true;
			} else {
				return false;
			}
		}
	}
}
