/*
 * Cooldown and duration integers per powerup; PowerupsDisplayHandler counts each cooldown's fill
 * timer up to that many seconds.
 */
using UnityEngine;

namespace Probinsyano2
{
    public class PowerupsData : ScriptableObject
    {
        [Header ("Cooldowns")]
        public int firstAidCooldown;
        public int comboBulletsCooldown;
        public int armorCooldown;
        public int grenadeCooldown;

        [Header ("Durations")]
        public int comboBulletsDuration;
        public int armorDuration;
    }
}
