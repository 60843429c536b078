/*
 * Action task that starts the bound grenade's throw and succeeds immediately; the explosion
 * follows later on a timer.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using Probinsyano2;

namespace NodeCanvas.Tasks.Player{

	[Category("AP2/Player")]
	public class ThrowGrenadeTask : ActionTask {

		public BBParameter<GrenadeThrow> grenade;

		protected override void OnExecute() {
			grenade.value.ThrowGrenade ();
			EndAction (true);
		}

	}

}
