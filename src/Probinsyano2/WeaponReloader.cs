/*
 * Tracks ammo for one weapon. Each RemoveAmmo message takes one round, and at zero or below a
 * limited weapon reports out of ammo through messages and a sound. Reload refills to maxAmmo plus
 * BonusAmmo and reports ammo restored.
 */
using com.ootii.Messages;
using DarkTonic.MasterAudio;
using UnityEngine;

namespace Probinsyano2
{
    public class WeaponReloader : MonoBehaviour
    {
        public WeaponType weaponType;
        public int BonusAmmo;
        public int currentAmmo;
        public bool isOutOfAmmo;
        /// <summary>
        /// Static, so every WeaponReloader shares it; it reflects whichever instance last ran out
        /// or reloaded.
        /// </summary>
        public static bool isAmmoOut;
        public PlayerShotController playerShotController;
        public Transform weaponAimSpawn;
        public Transform muzzleTransform;
        public Transform aimTransform;

        private void OnEnable()
        {
            // Only enabled reloaders listen, so the hidden weapons in the group do not lose ammo
            // on RemoveAmmo.
            MessageDispatcher.AddListener("RemoveAmmo", RemoveAmmo);
        }

        private void OnDisable()
        {
            MessageDispatcher.RemoveListener("RemoveAmmo", RemoveAmmo);
        }

        private void OnDestroy()
        {
            MessageDispatcher.RemoveListener("RemoveAmmo", RemoveAmmo);
        }

        public void Start()
        {
        }

        public void RemoveAmmo(IMessage msg)
        {
            currentAmmo--;
            CheckAmmoLeft();     
        }
        
        public void CheckAmmoLeft() 
        {
            // A maxAmmo of -1 marks unlimited ammo: currentAmmo keeps falling below zero but never
            // triggers the out-of-ammo messages.
            if (currentAmmo <= 0 && weaponType.maxAmmo != -1)
            {
                isOutOfAmmo = true;
                isAmmoOut = isOutOfAmmo;
                MessageDispatcher.SendMessage("ShowReload", 0f);
                MessageDispatcher.SendMessageData("OutOfAmmo", isOutOfAmmo, 0f);
                MessageDispatcher.SendMessage("OutOfAmmoAnim", 0f);
                MasterAudio.PlaySound("Wep_OutOfAmmo");
            }
        }

        public void Reload()
        {
            currentAmmo = weaponType.maxAmmo + BonusAmmo;
            isOutOfAmmo = false;
            isAmmoOut = isOutOfAmmo;
            MessageDispatcher.SendMessageData("OutOfAmmo", isOutOfAmmo, 0f);
            MessageDispatcher.SendMessage("ReloadFinish", 0f);
            MessageDispatcher.SendMessage("HideReload", 0f);
            MasterAudio.PlaySound("Wep_Reload3");
        }
        public static bool GetAmmoBool()
        {
            return isAmmoOut;
        }
    }
}
