/*
 * Keeps the shared score world variables up to date from gameplay messages it listens to while
 * enabled. Enemy kills and boss hits are scored by hit layer and current weapon, scaled by the
 * combo-bullets multiplier, and each adds one to the streak. Armor, destructible, hostage and
 * deflected-bullet events grant either combo points or streak, depending on the RewardType in
 * their data asset. Most handlers are wrapped in stopStreakTimer and startStreakTimer, so a scored
 * event restarts the countdown that breaks the streak. Whenever "CurrentStreak" is 0, a reward
 * starts it from baseStreak, which SetStreak derives from "BonusStreak".
 */
using UnityEngine;
using com.ootii.Messages;
using System.Collections.Generic;
using DarkTonic.CoreGameKit;
using UnityEngine.Events;

namespace Probinsyano2
{
    public class ScoringSystem : MonoBehaviour
    {
        /// <summary>
        /// Indexed by the "CurrentWeapon" world variable, with 4 read as 0. It therefore needs an
        /// entry at every other index that variable takes.
        /// </summary>
        [SerializeField]
        List<BulletType> bulletData;

        [SerializeField]
        BulletDeflectScoreData bulletDeflectScoreData;

        [SerializeField]
        ArmorScoreData armorScoreData;

        [SerializeField]
        HostageScoreData hostageScoreData;

        [SerializeField]
        DestructibleScoreData destructibleScoreData;

        /// <summary>
        /// Receives a label for the kind of kill: "Combo", "Glock" or "Special".
        /// </summary>
        [SerializeField]
        UnityEvents.S onEnemyHit;

        [SerializeField]
        UnityEvent startStreakTimer;        // Since death needs special handling wherein we need to wait for it to happen before calling this method

        [SerializeField]
        UnityEvent stopStreakTimer;

        /// <summary>
        /// Written at the start of each ComputeScore call, so these fields hold only the values
        /// from the latest hit.
        /// </summary>
        int currentWeaponIndex;
        /// <summary>
        /// The value a streak starts from when "CurrentStreak" is 0. It is 1 until SetStreak finds
        /// a positive bonus.
        /// </summary>
        int baseStreak;
        int comboBulletsMultiplier;

        // Use this for initialization
        void Start()
        {
            baseStreak = 1;
        }

        private void OnEnable()
        {
            MessageDispatcher.AddListener(MessageEvents.ENEMY_KILLED, OnEnemyKilled);
            MessageDispatcher.AddListener(MessageEvents.BOSS_HIT, OnBossHit);
            MessageDispatcher.AddListener(MessageEvents.ARMOR_HIT, OnArmorHit);
            MessageDispatcher.AddListener(MessageEvents.DESTRUCTIBLE_HIT, OnDestructibleHit);
            MessageDispatcher.AddListener(MessageEvents.BULLET_DEFLECTED, OnBulletDeflected);
            MessageDispatcher.AddListener(MessageEvents.HOSTAGE_RESCUED, OnHostageRescued);
        }

        private void OnDisable()
        {
            MessageDispatcher.RemoveListener(MessageEvents.ENEMY_KILLED, OnEnemyKilled);
            MessageDispatcher.RemoveListener(MessageEvents.BOSS_HIT, OnBossHit);
            MessageDispatcher.RemoveListener(MessageEvents.ARMOR_HIT, OnArmorHit);
            MessageDispatcher.RemoveListener(MessageEvents.DESTRUCTIBLE_HIT, OnDestructibleHit);
            MessageDispatcher.RemoveListener(MessageEvents.BULLET_DEFLECTED, OnBulletDeflected);
            MessageDispatcher.RemoveListener(MessageEvents.HOSTAGE_RESCUED, OnHostageRescued);
        }

        private void OnDestroy()
        {
            MessageDispatcher.RemoveListener(MessageEvents.ENEMY_KILLED, OnEnemyKilled);
            MessageDispatcher.RemoveListener(MessageEvents.BOSS_HIT, OnBossHit);
            MessageDispatcher.RemoveListener(MessageEvents.ARMOR_HIT, OnArmorHit);
            MessageDispatcher.RemoveListener(MessageEvents.DESTRUCTIBLE_HIT, OnDestructibleHit);
            MessageDispatcher.RemoveListener(MessageEvents.BULLET_DEFLECTED, OnBulletDeflected);
            MessageDispatcher.RemoveListener(MessageEvents.HOSTAGE_RESCUED, OnHostageRescued);
        }

        /// <summary>
        /// Reads "BonusStreak" once, so later changes to it have no effect until SetStreak is
        /// called again. Example: BonusStreak 3 gives baseStreak 3, and 0 or a negative value gives
        /// 1.
        /// </summary>
        public void SetStreak()
        {
            if (WorldVariableTracker.GetWorldVariable("BonusStreak").CurrentIntValue > 0)
            {
                baseStreak = WorldVariableTracker.GetWorldVariable("BonusStreak").CurrentIntValue;
            }
            else
            {
                baseStreak = 1;
            }
        }

        /// <summary>
        /// Stops the streak timer before scoring and starts it again afterwards, so each kill
        /// begins a fresh countdown.
        /// </summary>
        private void OnEnemyKilled(IMessage msg)
        {
            stopStreakTimer.Invoke();

            DamageData damageData = (DamageData)msg.Data;
            ComputeScore(damageData);

            // The combo multiplier takes priority over the weapon label. A weapon index of 4 or
            // more, or a negative one, matches no branch and invokes no label.
            if (WorldVariableTracker.GetWorldVariable("ComboBulletsMultiplier").CurrentIntValue > 1)
            {
                onEnemyHit.Invoke("Combo");
            }
            else if (WorldVariableTracker.GetWorldVariable("CurrentWeapon").CurrentIntValue == 0)
            {
                onEnemyHit.Invoke("Glock");
            }
            else if (WorldVariableTracker.GetWorldVariable("CurrentWeapon").CurrentIntValue > 0 && WorldVariableTracker.GetWorldVariable("CurrentWeapon").CurrentIntValue < 4)
            {
                onEnemyHit.Invoke("Special");
            }

            startStreakTimer.Invoke();
        }
        /// <summary>
        /// Scores every boss hit the same way as a kill, but sends no label.
        /// </summary>
        private void OnBossHit(IMessage msg)
        {
           stopStreakTimer.Invoke();
            
            DamageData damageData = (DamageData)msg.Data;
            ComputeScore(damageData);

            startStreakTimer.Invoke();
        }
        
        /// <summary>
        /// Only the four enemy layers score. A hit on any other layer adds no points and does not
        /// touch the streak. Special enemies score double. Example: weapon 1 with BodyComboPoints 5
        /// hitting "SpecialEnemyBody" under multiplier 2 adds 5 × 2 × 2 = 20 points and extends the
        /// streak by 1.
        /// </summary>
        private void ComputeScore(DamageData damageData)
        {
            string layerName = LayerMask.LayerToName(damageData.target.gameObject.layer);
            comboBulletsMultiplier = WorldVariableTracker.GetWorldVariable("ComboBulletsMultiplier").CurrentIntValue;

            currentWeaponIndex = WorldVariableTracker.GetWorldVariable("CurrentWeapon").CurrentIntValue;
            // Weapon index 4 reuses the entry at index 0.
            if (currentWeaponIndex == 4)
            {
                currentWeaponIndex = 0;
            }

            if (layerName == "EnemyHead")
            {
                WorldVariableTracker.GetWorldVariable("CurrentComboPoints").CurrentIntValue += bulletData[currentWeaponIndex].HeadComboPoints * comboBulletsMultiplier;
                UpdateHitStreak();
            }
            else if (layerName == "EnemyBody")
            {
                WorldVariableTracker.GetWorldVariable("CurrentComboPoints").CurrentIntValue += bulletData[currentWeaponIndex].BodyComboPoints * comboBulletsMultiplier;
                UpdateHitStreak();
            }
            else if (layerName == "SpecialEnemyHead")
            {
                WorldVariableTracker.GetWorldVariable("CurrentComboPoints").CurrentIntValue += bulletData[currentWeaponIndex].HeadComboPoints * 2 * comboBulletsMultiplier;
                UpdateHitStreak();
            }
            else if (layerName == "SpecialEnemyBody")
            {
                WorldVariableTracker.GetWorldVariable("CurrentComboPoints").CurrentIntValue += bulletData[currentWeaponIndex].BodyComboPoints * 2 * comboBulletsMultiplier;
                UpdateHitStreak();
            }
            
        }
        /// <summary>
        /// An empty streak starts at baseStreak; otherwise it grows by 1. Example: with baseStreak
        /// 3, the first hit sets the streak to 3 and the second sets it to 4.
        /// </summary>
        private void UpdateHitStreak()
        {
            if (WorldVariableTracker.GetWorldVariable("CurrentStreak").CurrentIntValue == 0)
            {
                WorldVariableTracker.GetWorldVariable("CurrentStreak").CurrentIntValue = baseStreak;
            }
            else
            {
                WorldVariableTracker.GetWorldVariable("CurrentStreak").CurrentIntValue += 1;
            }
        }

        /// <summary>
        /// Uses rewardOnHit from the same ArmorScoreData that ArmorScoring reads rewardOnRemoved
        /// from. Hitting a piece and removing it can therefore grant different kinds of reward. A
        /// target on any other layer gets nothing, but the timer still restarts.
        /// </summary>
        private void OnArmorHit(IMessage msg)
        {
            stopStreakTimer.Invoke();

            DamageData damageData = (DamageData)msg.Data;
            string layerName = LayerMask.LayerToName(damageData.target.gameObject.layer);

            if (layerName == "Kevlar")
            {
                if (armorScoreData.rewardOnHit == RewardType.COMBO_POINTS)
                {
                    UpdateComboPoints(armorScoreData.kevlarComboPoints);
                }
                else
                {
                    UpdateStreak(armorScoreData.kevlarStreak);
                }
            }
            else if (layerName == "Helmet")
            {
                if (armorScoreData.rewardOnHit == RewardType.COMBO_POINTS)
                {
                    UpdateComboPoints(armorScoreData.helmetComboPoints);
                }
                else
                {
                    UpdateStreak(armorScoreData.helmetStreak);
                }
            }
            else if (layerName == "Shield")
            {
                if (armorScoreData.rewardOnHit == RewardType.COMBO_POINTS)
                {
                    UpdateComboPoints(armorScoreData.shieldComboPoints);
                }
                else
                {
                    UpdateStreak(armorScoreData.shieldStreak);
                }
            }

            startStreakTimer.Invoke();
        }

        private void OnDestructibleHit(IMessage msg)
        {
            stopStreakTimer.Invoke();

            // The single score field is used either as combo points or as a streak amount,
            // depending on rewardOnHit.
            if (destructibleScoreData.rewardOnHit == RewardType.COMBO_POINTS)
            {
                UpdateComboPoints(destructibleScoreData.score);
            }
            else
            {
                UpdateStreak(destructibleScoreData.score);
            }

            startStreakTimer.Invoke();
        }

        private void OnHostageRescued(IMessage msg)
        {
            if (hostageScoreData.rewardOnHit == RewardType.COMBO_POINTS)
            {
                UpdateComboPoints(hostageScoreData.score);
            }
            else
            {
                UpdateStreak(hostageScoreData.score);
            }

            startStreakTimer.Invoke();
        }

        private void OnBulletDeflected(IMessage msg)
        {
            if (bulletDeflectScoreData.rewardOnHit == RewardType.COMBO_POINTS)
            {
                UpdateComboPoints(bulletDeflectScoreData.score);
            }
            else
            {
                UpdateStreak(bulletDeflectScoreData.score);
            }

            startStreakTimer.Invoke();
        }

        /// <summary>
        /// Points always increase, and a streak at 0 is started at baseStreak. Example: streak 0,
        /// baseStreak 1 and value 5 leave points +5 and streak 1.
        /// </summary>
        private void UpdateComboPoints(int value)
        {
            WorldVariableTracker.GetWorldVariable("CurrentComboPoints").CurrentIntValue += value;

            if (WorldVariableTracker.GetWorldVariable("CurrentStreak").CurrentIntValue == 0)
            {
                WorldVariableTracker.GetWorldVariable("CurrentStreak").CurrentIntValue = baseStreak;
            }
        }

        /// <summary>
        /// An empty streak starts at value plus baseStreak; otherwise value is added. Example:
        /// value 2 with baseStreak 1 on an empty streak gives 3. Combo points at exactly 0 are
        /// raised to 1.
        /// </summary>
        private void UpdateStreak(int value)
        {
            
            if (WorldVariableTracker.GetWorldVariable("CurrentStreak").CurrentIntValue == 0)
            {
                WorldVariableTracker.GetWorldVariable("CurrentStreak").CurrentIntValue = value + baseStreak;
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
