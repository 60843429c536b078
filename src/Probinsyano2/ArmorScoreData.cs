using UnityEngine;

namespace Probinsyano2
{
    /// <summary>
    /// Stores the data for score rewarding of hit and removed armors
    /// </summary>
    public class ArmorScoreData : ScriptableObject
    {
        /// <summary>
        /// Score given when armor is hit and when it is removed.
        /// </summary>
        public RewardType rewardOnHit;
        public RewardType rewardOnRemoved;
        /// <summary>
        /// Combo points and streak values for kevlar, helmet and shield.
        /// </summary>
        public int kevlarComboPoints;
        public int helmetComboPoints;
        public int shieldComboPoints;
        public int kevlarStreak;
        public int helmetStreak;
        public int shieldStreak;
    }
}
