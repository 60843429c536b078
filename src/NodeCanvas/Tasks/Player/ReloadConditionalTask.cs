/*
 * Condition that passes only when a reload would add ammo to a weapon with a limited magazine.
 */
using UnityEngine;
using ParadoxNotion.Design;
using NodeCanvas.Framework;

namespace NodeCanvas.Tasks.Player
{
    [Category("AP2/Player")]
    public class ReloadConditionalTask : NodeCanvas.Framework.ConditionTask
    {
        public BBParameter<Probinsyano2.WeaponReloader> weaponReloader;
        public BBParameter<bool> reloaded;

        protected override bool OnCheck()
        {
            // Example: maxAmmo 30 with 12 loaded passes; with 30 loaded it fails; a maxAmmo of -1
            // fails at any ammo count.
            if (weaponReloader.value.currentAmmo < weaponReloader.value.weaponType.maxAmmo
                && weaponReloader.value.weaponType.maxAmmo != -1)
            {
                return true;
            }
            return false;
        }
    }
}
