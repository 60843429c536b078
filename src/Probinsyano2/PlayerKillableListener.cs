using DarkTonic.CoreGameKit;
using UnityEngine.Events;
using UnityEngine;
using com.ootii.Messages;
using Com.LuisPedroFonseca.ProCamera2D;

namespace Probinsyano2 {

	/// <summary>
	/// Turns the player's Killable callbacks into dispatcher messages, UnityEvents and camera
	/// shake.
	/// </summary>
	public class PlayerKillableListener : KillableListener {

		[SerializeField]
		private bool playerHit;

		[SerializeField]
		private UnityEvent OnMissionFinished;

		[SerializeField]
		private UnityEvent OnTakingDamage;

		[SerializeField]
		private UnityEvent OnHealthDepleted;

		[SerializeField]
		private UnityEvent OnDamagePrevented;

		[SerializeField]
		private Killable playerKillable;

		/// <summary>
		/// The mission-finished check is registered only while the component is enabled.
		/// </summary>
		private void OnEnable () {
			MessageDispatcher.AddListener ("MissionFinished", CheckPlayerHit);
		}

		private void OnDisable () {
			MessageDispatcher.RemoveListener ("MissionFinished", CheckPlayerHit);
		}

		private void OnDestroy () {
			MessageDispatcher.RemoveListener ("MissionFinished", CheckPlayerHit);
		}

		/// <summary>
		/// Once any hit happens, the flag stays true for the rest of this instance's life.
		/// </summary>
		private void Start(){
			playerHit = false;
		}

		/// <summary>
		/// Performed when player health depleted
		/// </summary>
		public override void HealthDepleted () {
			OnHealthDepleted.Invoke ();
			MessageDispatcher.SendMessage ("PlayerDeath", 0);
		}

		/// <summary>
		/// Performs when player is being hit
		/// </summary>
		/// <param name="pointsDamage">Points damage to player</param>
		/// <param name="enemyHitBy">The enemy that hit the player</param>
		public override void TakingDamage (int pointsDamage, Killable enemyHitBy) {
			// A single hit is enough to block the mission-finished event in CheckPlayerHit.
			playerHit = true;

			// The effect depends on current HP: 2 sends the last-health warning, below 2 only the
			// hit effect, and above 2 also the aura.
			if(playerKillable.currentHitPoints == 2){
				MessageDispatcher.SendMessage ("OnTakingDamageHitEffect", 0);
				MessageDispatcher.SendMessage ("OnLastHealth", 0);
			}
			else if (playerKillable.currentHitPoints < 2) {
					MessageDispatcher.SendMessage ("OnTakingDamageHitEffect", 0);
			}
			else{
				MessageDispatcher.SendMessage ("OnTakingDamageAura", 0);
				MessageDispatcher.SendMessage ("OnTakingDamageHitEffect", 0);
			}
				
			OnTakingDamage.Invoke ();
			ProCamera2DShake.Instance.Shake ("PlayerHit");
			MessageDispatcher.SendMessage (MessageEvents.PLAYER_HIT, 0);
		}

		/// <summary>
		/// Performs when player damage is prevented
		/// </summary>
		/// <param name="pointsDamage">Points damage to player</param>
		/// <param name="enemyHitBy">The enemy that hit the player</param>
		public override void DamagePrevented (int pointsDamage, Killable enemyHitBy) {
			OnDamagePrevented.Invoke ();
		}

		/// <summary>
		/// Invokes the mission-finished event only when the player finished without being hit.
		/// </summary>
		public void CheckPlayerHit (IMessage msg) {
			if (!playerHit) {
				OnMissionFinished.Invoke ();
			}
		}
	}
}
