/*
 * Rewards the player when armor pieces are removed. The kevlar, helmet and shield entry points
 * each read rewardOnRemoved. They then add either that piece's combo points or that piece's streak
 * amount from ArmorScoreData. The totals live in the shared "CurrentComboPoints" and
 * "CurrentStreak" world variables, which ScoringSystem also updates. Here the starting streak
 * comes from reading "BonusStreak" live, not from a cached base value.
 */
using UnityEngine;
using DarkTonic.CoreGameKit;

namespace Probinsyano2
{
    public class ArmorScoring : MonoBehaviour
    {
        [SerializeField]
        ArmorScoreData armorScoreData;

        // Use this for initialization
        void Start()
        {

        }

        /// <summary>
        /// All three Add methods share one shape and differ only in which per-piece amounts they
        /// pass.
        /// </summary>
        public void AddKevlarStreakBonus()
        {
            if (armorScoreData.rewardOnRemoved == RewardType.COMBO_POINTS)
            {
                UpdateComboPoints(armorScoreData.kevlarComboPoints);
            }
            else
            {
                UpdateStreak(armorScoreData.kevlarStreak);
            }
        }

        public void AddHelmetStreakBonus()
        {
            if (armorScoreData.rewardOnRemoved == RewardType.COMBO_POINTS)
            {
                UpdateComboPoints(armorScoreData.helmetComboPoints);
            }
            else
            {
                UpdateStreak(armorScoreData.helmetStreak);
            }
        }

        public void AddShieldStreakBonus()
        {
            if (armorScoreData.rewardOnRemoved == RewardType.COMBO_POINTS)
            {
                UpdateComboPoints(armorScoreData.shieldComboPoints);
            }
            else
            {
                UpdateStreak(armorScoreData.shieldStreak);
            }
        }

        /// <summary>
        /// Combo points always go up by value. A streak still at 0 is started at BonusStreak, or at
        /// 1 when BonusStreak is 0. Example: streak 0 and BonusStreak 3, adding 5 points leaves
        /// points +5 and streak 3.
        /// </summary>
        private void UpdateComboPoints(int value)
        {
            WorldVariableTracker.GetWorldVariable("CurrentComboPoints").CurrentIntValue += value;

            if (WorldVariableTracker.GetWorldVariable("CurrentStreak").CurrentIntValue == 0)
            {
                int bonusStreak = WorldVariableTracker.GetWorldVariable("BonusStreak").CurrentIntValue;

                if(bonusStreak == 0)        // if no bonus streak
                {
                    WorldVariableTracker.GetWorldVariable("CurrentStreak").CurrentIntValue = 1;
                }
                else
                {
                    WorldVariableTracker.GetWorldVariable("CurrentStreak").CurrentIntValue = bonusStreak;
                }
            }
        }

        /// <summary>
        /// A streak at 0 starts at value plus BonusStreak. For example, value 2 and BonusStreak 0
        /// give 2. Otherwise value is added to the current streak. Combo points sitting at exactly
        /// 0 are then raised to 1.
        /// </summary>
        private void UpdateStreak(int value)
        {
            if (WorldVariableTracker.GetWorldVariable("CurrentStreak").CurrentIntValue == 0)
            {
                WorldVariableTracker.GetWorldVariable("CurrentStreak").CurrentIntValue = 
                value + WorldVariableTracker.GetWorldVariable("BonusStreak").CurrentIntValue;
            }
            else
            {
                WorldVariableTracker.GetWorldVariable("CurrentStreak").CurrentIntValue += value;
            }

            if (WorldVariableTracker.GetWorldVariable("CurrentComboPoints").CurrentIntValue == 0)
            {
                WorldVariableTracker.GetWorldVariable("CurrentComboPoints").CurrentIntValue = 1;
            }
        }
    }
}
