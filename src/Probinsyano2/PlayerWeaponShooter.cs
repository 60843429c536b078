/*
 * Drives the player's weapon. It fires bullets through PlayerShotController, sends muzzle flash,
 * shell and ammo messages, raises sound events and adjusts AimIK every frame. Shoot fires a single
 * shot, ShootContinuously fires one shot of a hold, and StopShootContinuously ends the hold. An
 * OutOfAmmo message sets isStopShooting, which turns each shot into an out-of-ammo cue, or into
 * nothing for ShootProjectile.
 */
using RootMotion.FinalIK;
using com.ootii.Messages;
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.Events;
using DarkTonic.CoreGameKit;
using Timers;

/// <summary>
/// UnityEvent that carries a sound clip name and is serializable, so listeners can be wired in the
/// Inspector.
/// </summary>
[System.Serializable]
public class StringEvent : UnityEvent<string> {}

namespace Probinsyano2 {
    public class PlayerWeaponShooter : MonoBehaviour {

		/// <summary>
		/// Set from the OutOfAmmo message; while it is true, no shoot method fires a bullet.
		/// </summary>
		public bool isStopShooting = false;
		public bool isHolding;
        public float firingRate;
        public AimIK thisAimIK;
        public LookAtIK thisLookIK;
        public Transform referenceTranform;
        public GameObject target;
        public GameObject aimPosition;
        public Transform muzzlePosition;
        public Transform aimTransform;
        public BulletType bulletType;
        public PlayerShotController playerShotController;
        public ShotController shotController;
        public UnityEvent onRecoil;
        public Vector3 currentSpawn;
		public bool isShootingRunning;
		/// <summary>
		/// Refreshed from the world variable on each shot; a value above 1 selects the weapon's
		/// combo bullet.
		/// </summary>
		private int comboBulletsMultiplier;

		[SerializeField]
		private Animator playerAnim;

		private bool isWeightChange;

		public StringEvent onOneShot;
		public StringEvent onContinuousShoot;
		public StringEvent onStopContinuousShoot;

		/// <summary>
		/// Clip name latched on a hold's first continuous shot; it is used by both stop methods.
		/// </summary>
		private string continuousSfx;
		private bool prevHoldingValue;

		private void OnEnable () {
			MessageDispatcher.AddListener ("OutOfAmmo", OnOutofAmmo);
		}

		private void OnDisable () {
			MessageDispatcher.RemoveListener ("OutOfAmmo", OnOutofAmmo);
		}

		private void OnDestroy () {
			MessageDispatcher.RemoveListener ("OutOfAmmo", OnOutofAmmo);
		}

		/// <summary>
		/// Runs after animation each frame to reapply aim settings. While running-shooting, the
		/// axis follows the reference's right and the weights lean on the last bones (0.1, 0.1,
		/// 0.1, 0.4, 1), so at least five bones are needed. Otherwise the axis follows forward,
		/// bone 0 is off and bones 1 to 3 are at full weight. Bone 4 keeps the weight it last had.
		/// </summary>
		private void LateUpdate () {

			if (isShootingRunning) {
				thisAimIK.solver.axis = thisAimIK.solver.transform.InverseTransformDirection (referenceTranform.right);

				thisAimIK.solver.bones [0].weight = 0.1f;
				thisAimIK.solver.bones [1].weight = 0.1f;
				thisAimIK.solver.bones [2].weight = 0.1f;

				thisAimIK.solver.bones [3].weight = 0.4f;
				thisAimIK.solver.bones [4].weight = 1f;
			}
			else {
				thisAimIK.solver.axis = thisAimIK.solver.transform.InverseTransformDirection (referenceTranform.forward);
				thisAimIK.solver.bones [0].weight = 0f;
				thisAimIK.solver.bones [1].weight = 1f;
				thisAimIK.solver.bones [2].weight = 1f;
				thisAimIK.solver.bones [3].weight = 1f;
			}
		}

        /// <summary>
        /// Sends only the muzzle flash message: no bullet, sound or ammo change.
        /// </summary>
        public void ShootProjectile (WeaponType weapon) {
			if (!isStopShooting) {
				MessageDispatcher.SendMessageData ("SpawnMuzzleFlash", muzzlePosition.transform);
			}
        }

        /// <summary>
        /// Fires one bullet from aimPosition toward target, then sends flash and shell messages.
        /// Ammo is removed only when not shooting while running, and the weapon's clip plays
        /// through onOneShot.
        /// </summary>
        public void Shoot (WeaponType weapon) {
			if (!isStopShooting) {
				MasterAudio.StopAllOfSound ("Wep_Reload3");
				comboBulletsMultiplier = WorldVariableTracker.GetWorldVariable ("ComboBulletsMultiplier").CurrentIntValue;
				isHolding = true;
				currentSpawn = aimPosition.transform.position;
				if (comboBulletsMultiplier > 1) {
					playerShotController.Fire (target.transform.position, aimPosition.transform.position, weapon.comboBullet, weapon.bulletSpeed);
				} else {
					playerShotController.Fire (target.transform.position, aimPosition.transform.position, weapon.bullet, weapon.bulletSpeed);
				}
				// Sets the aim axis to forward for this shot; LateUpdate sets it again every
				// frame.
				thisAimIK.solver.axis = thisAimIK.solver.transform.InverseTransformDirection (referenceTranform.forward);
				MessageDispatcher.SendMessageData ("SpawnMuzzleFlash", muzzlePosition.transform);
				MessageDispatcher.SendMessageData ("SpawnBulletShell", aimTransform.transform);
				if (!isShootingRunning)
					MessageDispatcher.SendMessage ("RemoveAmmo");
				
				onOneShot.Invoke (weapon.sfxClipName);
			} else {
				MessageDispatcher.SendMessage ("OutOfAmmoAnim");
				onOneShot.Invoke ("Wep_OutOfAmmo");
			}
        }

        /// <summary>
        /// Differs from Shoot by latching the loop sound, invoking recoil and leaving the aim axis
        /// alone.
        /// </summary>
        public void ShootContinuously (WeaponType weapon) {
			if (!isStopShooting) {
				MasterAudio.StopAllOfSound ("Wep_Reload3");
				comboBulletsMultiplier = WorldVariableTracker.GetWorldVariable ("ComboBulletsMultiplier").CurrentIntValue;
				isHolding = true;

				// The loop sound is latched on the first continuous shot of each hold;
				// StopShootContinuously clears prevHoldingValue for the next one.
				if (!prevHoldingValue) {
					continuousSfx = weapon.sfxClipName;
					prevHoldingValue = isHolding;
				}

				currentSpawn = aimPosition.transform.position;
				if (comboBulletsMultiplier > 1) {
					playerShotController.Fire (target.transform.position, aimPosition.transform.position, weapon.comboBullet, weapon.bulletSpeed);
				} else {
					playerShotController.Fire (target.transform.position, aimPosition.transform.position, weapon.bullet, weapon.bulletSpeed);
				}
				MessageDispatcher.SendMessageData ("SpawnMuzzleFlash", muzzlePosition.transform);
				MessageDispatcher.SendMessageData ("SpawnBulletShell", aimTransform.transform);
				onOneShot.Invoke (weapon.sfxClipName);
				OnRecoil ();

				if (!isShootingRunning)
					MessageDispatcher.SendMessage ("RemoveAmmo");
			} else {
				MessageDispatcher.SendMessage ("OutOfAmmoAnim");
				onOneShot.Invoke ("Wep_OutOfAmmo");
			}
        }

		/// <summary>
		/// The message data must be a boxed bool.
		/// </summary>
		public void OnOutofAmmo (IMessage msg) {
			isStopShooting = (bool) msg.Data;
		}

		/// <summary>
		/// continuousSfx is not cleared here, so a later StopContinuousSFX call sends the last
		/// latched clip name again.
		/// </summary>
		public void StopShootContinuously () {
            isHolding = false;
			prevHoldingValue = false;
			onStopContinuousShoot.Invoke (continuousSfx);
		}

        public void OnRecoil () {
            onRecoil.Invoke ();
        }

		/// <summary>
		/// Makes aimTransform the solver's transform, which the axis conversions in LateUpdate and
		/// Shoot then use.
		/// </summary>
		public void UpdateIK(){
			thisAimIK.solver.transform = aimTransform.transform;
		}

		public void StopContinuousSFX () {
			onStopContinuousShoot.Invoke (continuousSfx);
		}
    }
}
