using UnityEngine;

namespace Probinsyano2
{
    /// <summary>
    /// Common data for all objectives.
    /// </summary>
    public class ObjectiveData : ScriptableObject
    {
        public string id;
        public ObjectiveType category;
        public string description;
        public float waitingTime;
        public int goal;
        public int rewardXP;
        public int rewardStars;

        [Header("For Use Powerup Objective Only (FirstAid, Grenade, ComboBullets, Armor)")]
        public string powerupName;

        public int playProgress;
        public int progress;
        public bool completed;

        [Header("Do Not Edit")]
        public bool isWaiting = true;
    }
}
