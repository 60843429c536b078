/*
 * Switches the player's active weapon, at start from weaponIndex or when a WeaponAcquired message
 * carries a new index. SetWeapon clears earlier timers and coroutines and activates the chosen
 * WeaponReloader. For indices below 4 it also writes the weapon into the player blackboard, moves
 * the aim and muzzle anchors under it, and sets up the shooter and animator. Weapons with a
 * duration get a TimersManager countdown to ResetWeapon, which CountTime polls so that a
 * 0.2-second looping timer fires LastFiveSeconds in the last five seconds. ResetWeapon then either
 * flags the player out of ammo or hides the weapon.
 */
using com.ootii.Messages;
using DarkTonic.CoreGameKit;
using DarkTonic.MasterAudio;
using System.Collections;
using UnityEngine;
using Timers;
using NodeCanvas.Framework;
using System.Collections.Generic;
using UnityEngine.Events;

namespace Probinsyano2
{
    public class WeaponEquip : MonoBehaviour
    {
        public int weaponIndex;
        public Blackboard playerBlackboard;
        [SerializeField] Animator playerAnim;
        public WeaponReloader[] weaponGrp;
        public WeaponReloader currentWeapon;
        public PlayerWeaponShooter weaponShooter;
        public PlayerController playerController;
        public Transform aimPosition;
        public Transform muzzlePosition;
        public Transform aimTransform;
        /// <summary>
        /// Set false when a timed weapon starts and true in ResetWeapon; it is the exit condition
        /// of the CountTime loop.
        /// </summary>
        public bool isTimeUp;
        public AnimationState anim;
        private float timeRemaining;
        /// <summary>
        /// Makes UpdateTimer start the looping warning timer only once per equipped weapon;
        /// SetWeapon clears it again.
        /// </summary>
        public bool isFlashCalled;
        /// <summary>
        /// Read from the BonusMaxAmmo world variable and handed to the weapon, which adds it to
        /// maxAmmo when it reloads.
        /// </summary>
        public int bonusAmmo;

        public UnityEvent LastFiveSeconds;

        public void Start()
        {
            SetWeapon(weaponIndex);
        }

        private void OnEnable()
        {
            MessageDispatcher.AddListener("WeaponAcquired", WeaponDrop);
        }

        private void OnDisable()
        {
            MessageDispatcher.RemoveListener("WeaponAcquired", WeaponDrop);
        }

        private void OnDestroy()
        {
            MessageDispatcher.RemoveListener("WeaponAcquired", WeaponDrop);
        }
        
        public void WeaponDrop(IMessage msg)
        {
            // Data must be a boxed int index into weaponGrp. The old weapon is hidden first
            // because SetWeapon overwrites currentWeapon.
            int data = (int)msg.Data;
            currentWeapon.gameObject.SetActive(false);
            SetWeapon(data);
        }

        public void SetWeapon(int weapon)
        {
            isFlashCalled = false;
            // Timers and the CountTime coroutine left by a previous timed weapon are cleared
            // first; otherwise the old ResetWeapon could end the new weapon early.
            TimersManager.ClearTimer(FiveSecondsWarning);
            TimersManager.ClearTimer(ResetWeapon);
            StopAllCoroutines();
            weaponIndex = weapon;
            playerBlackboard["OutOfAmmo"] = false;
            WorldVariableTracker.GetWorldVariable("CurrentWeapon").CurrentIntValue = weaponIndex;

            currentWeapon = weaponGrp[weapon];
            currentWeapon.gameObject.SetActive(true);

            // Only indices 0 to 3 get the blackboard, anchor, animator and duration setup; higher
            // indices are only activated.
            if (weapon < 4)
            {
                bonusAmmo = WorldVariableTracker.GetWorldVariable("BonusMaxAmmo").CurrentIntValue;
                currentWeapon.BonusAmmo = bonusAmmo;
                // Indices 2 and 3 are refilled to maxAmmo plus bonus on every equip, while 0 and 1
                // keep their current ammo count.
                if (weapon > 1)
                {
                    currentWeapon.Reload();
                }
                playerBlackboard["PlayerWeaponReloader"] = currentWeapon;
                playerBlackboard["PlayerWeaponType"] = currentWeapon.weaponType;
                playerBlackboard["FireRate"] = currentWeapon.weaponType.rateOfFire;

                // The anchors are reparented first so they follow the new weapon. Their positions
                // are then copied from the weapon's own reference points.
                aimTransform.SetParent(currentWeapon.transform);
                muzzlePosition.SetParent(currentWeapon.transform);
                aimPosition.SetParent(currentWeapon.transform);

                weaponShooter = playerBlackboard.GetValue<PlayerWeaponShooter>("PlayerWeaponShooter");
                playerController = playerBlackboard.GetValue<PlayerController>("PlayerController");

                aimPosition.position = currentWeapon.weaponAimSpawn.position;
                muzzlePosition.position = currentWeapon.muzzleTransform.position;
                aimTransform.position = currentWeapon.aimTransform.position;
                playerController.currentFireRate = currentWeapon.weaponType.rateOfFire;
                weaponShooter.playerShotController = currentWeapon.playerShotController;
                weaponShooter.muzzlePosition = muzzlePosition;
                weaponShooter.aimTransform = aimTransform;
                weaponShooter.UpdateIK();
                playerAnim.SetFloat("FireRate", currentWeapon.weaponType.rateOfFire);
                playerAnim.SetFloat("WeaponType", currentWeapon.weaponType.weaponID);

                // A duration of -1 means the weapon has no time limit.
                if (currentWeapon.weaponType.duration != -1)
                {
                    isTimeUp = false;
                    TimersManager.SetTimer(this, currentWeapon.weaponType.duration, ResetWeapon);
                    // With a delay of 0, WaitForSeconds resumes on a later frame, so the remaining
                    // time is polled about once per frame.
                    StartCoroutine(CountTime(0));
                }
            }
            // This check uses the weapon type's ID rather than the index, and runs for every
            // index.
            if (currentWeapon.weaponType.weaponID >= 4)
            {
                MessageDispatcher.SendMessage("GrenadeThrow", 0f);
            }
        }
        
        IEnumerator CountTime(float delay)
        {
            while (isTimeUp == false)
            {
                UpdateTimer();
                yield return new WaitForSeconds(delay);
            }
        }
        public void UpdateTimer()
        {
            timeRemaining = TimersManager.RemainingTime(ResetWeapon);
            // Example: with a 20-second duration, once RemainingTime is 5 or less the 0.2-second
            // loop starts. LastFiveSeconds then fires about five times a second until ResetWeapon
            // or the next SetWeapon clears it.
            if (timeRemaining <= 5 && isFlashCalled == false)
            {
                TimersManager.SetLoopableTimer(this, 0.2f, FiveSecondsWarning);
                isFlashCalled = true;
            }
        }

        void FiveSecondsWarning()
        {
            if (isFlashCalled == true)
            {
                LastFiveSeconds.Invoke();
            }
        }

        /// <summary>
        /// Both branches set isTimeUp, which ends CountTime. If isHideToRun is false, the player is
        /// flagged out of ammo and the out-of-ammo messages are sent. Otherwise the weapon object
        /// is only deactivated.
        /// </summary>
        public void ResetWeapon()
        {
            TimersManager.ClearTimer(FiveSecondsWarning);
            if(playerBlackboard.GetValue<bool>("isHideToRun") == false)
            {
                isTimeUp = true;
                playerBlackboard["OutOfAmmo"] = true;
                MessageDispatcher.SendMessageData("OutOfAmmo", isTimeUp, 0f);
                MessageDispatcher.SendMessage("OutOfAmmoAnim", 0f);
            }
            else
            {
                isTimeUp = true;
                currentWeapon.gameObject.SetActive(false);
            }
        }
    }
}
