/*
 * Copies the actor class's hp attribute into the Killable's maximum and current hit points and
 * into the energy bar. SetPlayerHealth starts a coroutine that waits until the actor class exists
 * before loading.
 */
using plyGame;
using DarkTonic.CoreGameKit;
using System.Collections;
using UnityEngine;
using RootMotion.FinalIK;

namespace Probinsyano2 {

	public class PlayerHealthLoader : MonoBehaviour {

		[SerializeField]
		private Actor actor;

		[SerializeField]
		private Killable killable;

		[SerializeField]
		private EnergyBar bar;

		private void Start(){

		}

		public void SetPlayerHealth(){
			this.StartCoroutine (CheckActor ());
		}

		private IEnumerator CheckActor () {
			yield return new WaitUntil (() => actor.actorClass != null);
			// Waits one more frame after the actor class appears before reading its attribute.
			yield return null;
			LoadHealth ();
		}

		private void LoadHealth () {
			if (actor.actorClass == null) {
				return;
			}

			int hpValue = (int) actor.actorClass.GetAttribute ("hp").Value;

			killable.hitPoints.Value = hpValue;
			killable.currentHitPoints = hpValue;

			bar.SetValueMax (hpValue);
			bar.SetValueCurrent (hpValue);
		}
	}
}
