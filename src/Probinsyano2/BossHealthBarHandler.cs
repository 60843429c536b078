/*
 * Drives the boss health bar from MessageDispatcher boss events. A spawn message shows the bar,
 * hit messages subtract damage from an HP total kept here, and escape or kill messages hide it.
 * Only on the first spawn does the boss Transform's name pick the sprite, label and HP multiplier
 * from three parallel Inspector lists, by the same index. The bar's maximum is then the boss
 * Killable's hit points times that multiplier. Later spawns just reshow the bar with whatever HP
 * was left.
 */
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.CoreGameKit;
using com.ootii.Messages;
using TMPro;

namespace Probinsyano2
{
    public class BossHealthBarHandler : MonoBehaviour
    {
        #region SERIALIZED FIELDS

        [SerializeField] GameObject bossHealthBarObj;
        [SerializeField] EnergyBar bossHealthBar;

        [SerializeField] UnityEngine.UI.Image bossImage;
        [SerializeField] TextMeshProUGUI bossText;

        [SerializeField] List<Sprite> bossSprites;
        [SerializeField] List<string> bossNames;

        /// <summary>
        /// Per-boss HP multipliers; the bar's maximum and remainingHP are the Killable's hit points
        /// scaled by the chosen entry.
        /// </summary>
        [SerializeField] List<int> bossAppearances;

        #endregion

        #region PRIVATE VARIABLES

        string bossName;
        Killable bossKillable;

        int hpMultiplier;
        int remainingHP;

        /// <summary>
        /// Set true in Start and false after the first ShowBar, so later spawns skip re-reading the
        /// boss and keep remainingHP.
        /// </summary>
        bool firstShow;

        /// <summary>
        /// Guards registration so OnEnable and OnDisable add and remove the four handlers at most
        /// once each.
        /// </summary>
        bool enabled;

        #endregion

        #region BUILT IN METHODS
        void Start()
        {
            firstShow = true;
        }
        void OnEnable()
        {
            if (enabled)
                return;

            MessageDispatcher.AddListener(MessageEvents.BOSS_SPAWNED, ShowBar);
            MessageDispatcher.AddListener(MessageEvents.BOSS_HIT, UpdateBar);

            MessageDispatcher.AddListener(MessageEvents.BOSS_ESCAPED, HideBar);
            MessageDispatcher.AddListener(MessageEvents.BOSS_KILLED, HideBar);

            enabled = true;
        }
        void OnDisable()
        {
            if (!enabled)
                return;

            MessageDispatcher.RemoveListener(MessageEvents.BOSS_SPAWNED, ShowBar);
            MessageDispatcher.RemoveListener(MessageEvents.BOSS_HIT, UpdateBar);

            MessageDispatcher.RemoveListener(MessageEvents.BOSS_ESCAPED, HideBar);
            MessageDispatcher.RemoveListener(MessageEvents.BOSS_KILLED, HideBar);

            enabled = false;
        }
        void OnDestroy()
        {
            MessageDispatcher.RemoveListener(MessageEvents.BOSS_SPAWNED, ShowBar);
            MessageDispatcher.RemoveListener(MessageEvents.BOSS_HIT, UpdateBar);

            MessageDispatcher.RemoveListener(MessageEvents.BOSS_ESCAPED, HideBar);
            MessageDispatcher.RemoveListener(MessageEvents.BOSS_KILLED, HideBar);
        }
        #endregion

        void ShowBar(IMessage msg)
        {
            if(firstShow)
            {
                // The spawn message's Data must be the boss Transform; any other type throws
                // InvalidCastException here.
                Transform transformData = (Transform)msg.Data;
                bossName = transformData.name;
                bossKillable = transformData.GetComponent<Killable>();

                // Names are matched by substring in the order Boss1 to Boss4. If none matches,
                // hpMultiplier keeps its default of 0, and the bar's maximum and current value
                // become 0.
                if (bossName.Contains("Boss1"))
                {
                    bossImage.sprite = bossSprites[0];
                    bossText.text = bossNames[0];
                    hpMultiplier = bossAppearances[0];
                }
                else if (bossName.Contains("Boss2"))
                {
                    bossImage.sprite = bossSprites[1];
                    bossText.text = bossNames[1];
                    hpMultiplier = bossAppearances[1];
                }
                else if (bossName.Contains("Boss3"))
                {
                    bossImage.sprite = bossSprites[2];
                    bossText.text = bossNames[2];
                    hpMultiplier = bossAppearances[2];
                }
                else if (bossName.Contains("Boss4"))
                {
                    bossImage.sprite = bossSprites[3];
                    bossText.text = bossNames[3];
                    hpMultiplier = bossAppearances[3];
                }

                // For example, 50 hit points and a multiplier of 3 set the maximum, the current
                // value and remainingHP all to 150.
                bossHealthBar.SetValueMax(bossKillable.hitPoints.Value * hpMultiplier);
                bossHealthBar.SetValueCurrent(bossKillable.hitPoints.Value * hpMultiplier);
                remainingHP = bossKillable.hitPoints.Value * hpMultiplier;
            }

            bossHealthBarObj.SetActive(true);
            firstShow = false;
        }

        void HideBar(IMessage msg)
        {
            bossHealthBarObj.SetActive(false);
        }

        void UpdateBar(IMessage msg)
        {
            // Hit messages must carry a DamageData. Its value is subtracted without clamping, so
            // remainingHP can go below zero.
            DamageData damage = (DamageData)msg.Data;

            Debug.Log("Damage to Boss: " + damage.value);
            remainingHP -= damage.value;

            bossHealthBar.SetValueCurrent(remainingHP);
        }
    }
}
