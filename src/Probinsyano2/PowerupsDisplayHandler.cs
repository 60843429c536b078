/*
 * Drives the in-game powerup bar with four slots by index: 0 first aid, 1 armor, 2 combo bullets,
 * 3 grenade. The button, counter, timer image and item id lists are kept parallel by that index.
 * Start reads each slot's stock from player data into powerupsCount; in the tutorial level only
 * one grenade is given. Each spend method takes one, saves the new count and starts a
 * once-per-second cooldown whose tick method fills the timer image and then re-enables the button.
 * Dispatcher messages start the same cooldown without spending stock, or slide the bar in and out.
 */
using System.Collections.Generic;
using com.ootii.Messages;
using DG.Tweening;
using MadLevelManager;
using SIS;
using Timers;
using SimpleJSON;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Probinsyano2
{
    public class PowerupsDisplayHandler : MonoBehaviour
    {
        [SerializeField] private PowerupsData powerupsData;
        [SerializeField] private List<Button> powerupsButtons;
        [SerializeField] private List<TextMeshProUGUI> powerupsCounters;
        [SerializeField] private List<Image> powerupsTimers;
        /// <summary>
        /// Player-data keys per slot, read in Start and written after each spend; needs at least as
        /// many entries as powerupsButtons.
        /// </summary>
        [SerializeField] private List<string> itemsID;

        [SerializeField] private GameObject showPosition;
        /// <summary>
        /// Captured from the starting position in Start; DeactivatePowerupButtons slides the bar
        /// back here.
        /// </summary>
        private Vector3 hidePosition;

        /// <summary>
        /// Stock per slot, built only in Start; the spend methods and message handlers index it, so
        /// Start must have run before they do.
        /// </summary>
        private List<int> powerupsCount;
        /// <summary>
        /// Each flag is set when its cooldown timer starts and cleared on that timer's final tick.
        /// </summary>
        public bool isFirstAidOnCooldown;
        public bool isArmorOnCooldown;
        public bool isComboBulletsOnCooldown;
        private bool isGrenadeOnCooldown;

        /// <summary>
        /// Seconds elapsed in each running cooldown; kept as float so the fill division by the int
        /// cooldown is not integer division.
        /// </summary>
        private float firstAidSec;
        private float armorSec;
        private float comboBulletsSec;
        private float grenadeSec;
        
        // Use this for initialization
        private void Start ()
        {
            hidePosition = transform.position;

            powerupsCount = new List<int>();

            //init powerups timer
            isFirstAidOnCooldown = false;
            isArmorOnCooldown = false;
            isComboBulletsOnCooldown = false;
            isGrenadeOnCooldown = false;

            firstAidSec = 0;
            armorSec = 0;
            comboBulletsSec = 0;
            grenadeSec = 0;

            // Must follow the list allocation above, since it appends one count per button.
            UpdatePowerupButtons();
        }

        private void OnEnable()
        {
            // Listeners are registered on each enable and removed on disable; OnDestroy repeats
            // the removal.
            MessageDispatcher.AddListener("EnableGrenade", this.ActivatePowerupButtons);
            MessageDispatcher.AddListener("DisableGrenade", this.DeactivatePowerupButtons);

            MessageDispatcher.AddListener(Probinsyano2.MessageEvents.FIRST_AID_USED, this.OnPickupFirstAid);
            MessageDispatcher.AddListener(Probinsyano2.MessageEvents.ARMOR_USED, this.OnPickupArmor);
            MessageDispatcher.AddListener(Probinsyano2.MessageEvents.COMBO_BULLETS_USED, this.OnPickupComboBullet);
        }

        private void OnDisable()
        {
            MessageDispatcher.RemoveListener("EnableGrenade", this.ActivatePowerupButtons);
            MessageDispatcher.RemoveListener("DisableGrenade", this.DeactivatePowerupButtons);

            MessageDispatcher.RemoveListener(Probinsyano2.MessageEvents.FIRST_AID_USED, this.OnPickupFirstAid);
            MessageDispatcher.RemoveListener(Probinsyano2.MessageEvents.ARMOR_USED, this.OnPickupArmor);
            MessageDispatcher.RemoveListener(Probinsyano2.MessageEvents.COMBO_BULLETS_USED, this.OnPickupComboBullet);
        }

        private void OnDestroy()
        {
            MessageDispatcher.RemoveListener("EnableGrenade", this.ActivatePowerupButtons);
            MessageDispatcher.RemoveListener("DisableGrenade", this.DeactivatePowerupButtons);

            MessageDispatcher.RemoveListener(Probinsyano2.MessageEvents.FIRST_AID_USED, this.OnPickupFirstAid);
            MessageDispatcher.RemoveListener(Probinsyano2.MessageEvents.ARMOR_USED, this.OnPickupArmor);
            MessageDispatcher.RemoveListener(Probinsyano2.MessageEvents.COMBO_BULLETS_USED, this.OnPickupComboBullet);
        }

        /// <summary>
        /// Appends one stock count per button in button order, so powerupsCount lines up with the
        /// other slot lists. A slot with zero stock is left non-interactable with its counter
        /// hidden, and no timer is started for it.
        /// </summary>
        private void UpdatePowerupButtons()
        {
            int count = 0;
            for (int i = 0; i < powerupsButtons.Count; i++)
            {
                count = 0;
                // Outside the tutorial the stock is the stored integer for the slot's item id, or
                // 0 if nothing is stored; in the tutorial only slot 3 gets 1, so only that button
                // stays usable.
                if (MadLevel.currentLevelName != "Tutorial")
                {
                    JSONNode node = DBManager.GetPlayerData(itemsID[i]);
                    if (node != null)
                        count = node.AsInt;
                }
                else
                {
                    if (MadLevel.currentLevelName == "Tutorial" && i == 3)
                    {
                        count = 1;
                    }
                }

                powerupsCount.Add(count);
                if (count > 0)
                {
                    powerupsCounters[i].text = count.ToString();
                }
                else
                {
                    powerupsButtons[i].interactable = false;
                    powerupsCounters[i].enabled = false;
                }
            }
        }

        /// <summary>
        /// Called once per second by the timer. With a cooldown of 10 the fill goes 0.1, 0.2 and so
        /// on up to 1.0, then resets to 0 and re-enables the button while any are left.
        /// </summary>
        private void UpdateFirstAidTimer()
        {
            firstAidSec++;
            powerupsTimers[0].fillAmount = firstAidSec / powerupsData.firstAidCooldown;
            if (firstAidSec == powerupsData.firstAidCooldown)
            {
                powerupsButtons[0].interactable = powerupsCount[0] > 0;
                powerupsTimers[0].fillAmount = 0;
                firstAidSec = 0;
                isFirstAidOnCooldown = false;
            }
        }

        /// <summary>
        /// Slot 1 version of the first aid tick; the equality test works because armorSec counts
        /// whole seconds and lands exactly on the cooldown.
        /// </summary>
        private void UpdateArmorTimer()
        {
            armorSec++;
            powerupsTimers[1].fillAmount = armorSec / powerupsData.armorCooldown;
            if (armorSec == powerupsData.armorCooldown)
            {
                powerupsButtons[1].interactable = powerupsCount[1] > 0;
                powerupsTimers[1].fillAmount = 0;
                armorSec = 0;
                isArmorOnCooldown = false;
            }
        }

        /// <summary>
        /// Slot 2 tick; on the last tick the button comes back only if combo bullet stock is still
        /// above zero.
        /// </summary>
        private void UpdateComboBulletsTimer()
        {
            comboBulletsSec++;
            powerupsTimers[2].fillAmount = comboBulletsSec / powerupsData.comboBulletsCooldown;
            if (comboBulletsSec == powerupsData.comboBulletsCooldown)
            {
                powerupsButtons[2].interactable = powerupsCount[2] > 0;
                powerupsTimers[2].fillAmount = 0;
                comboBulletsSec = 0;
                isComboBulletsOnCooldown = false;
            }
        }

        /// <summary>
        /// Slot 3 tick, started only by UpdateGrenadeButton, since no message handler here starts a
        /// grenade cooldown.
        /// </summary>
        private void UpdateGrenadeTimer()
        {
            grenadeSec++;
            powerupsTimers[3].fillAmount = grenadeSec / powerupsData.grenadeCooldown;
            if (grenadeSec == powerupsData.grenadeCooldown)
            {
                powerupsButtons[3].interactable = powerupsCount[3] > 0;
                powerupsTimers[3].fillAmount = 0;
                grenadeSec = 0;
                isGrenadeOnCooldown = false;
            }
        }

        /// <summary>
        /// Spends one first aid: disables the button, decrements the stock, then shows and saves
        /// the new count. At zero the counter is hidden and the button stays disabled with no
        /// cooldown. Otherwise the cooldown timer starts, and its final tick re-enables the button.
        /// Example: stock 2 becomes 1, the counter reads 1 and a firstAidCooldown-second timer
        /// runs.
        /// </summary>
        public void UpdateFirstAidButton()
        {
            powerupsButtons[0].interactable = false;
            powerupsCount[0] = powerupsCount[0] - 1;
            powerupsCounters[0].text = powerupsCount[0].ToString();

            DBManager.SetPlayerData(itemsID[0], new JSONData(powerupsCount[0]));

            if (powerupsCount[0] == 0)
            {
                powerupsCounters[0].enabled = false;
            }
            else
            {
                isFirstAidOnCooldown = true;
                // Set with a 1-second interval and the cooldown as a uint, matching the
                // one-tick-per-second fill in UpdateFirstAidTimer.
                TimersManager.SetTimer(this, 1f, (uint) powerupsData.firstAidCooldown, this.UpdateFirstAidTimer);
            }
        }

        /// <summary>
        /// Same spend sequence as first aid, applied to slot 1.
        /// </summary>
        public void UpdateArmorButton()
        {
            powerupsButtons[1].interactable = false;
            powerupsCount[1] = powerupsCount[1] - 1;
            powerupsCounters[1].text = powerupsCount[1].ToString();

            DBManager.SetPlayerData(itemsID[1], new JSONData(powerupsCount[1]));

            if (powerupsCount[1] == 0)
            {
                powerupsCounters[1].enabled = false;
            }
            else
            {
                isArmorOnCooldown = true;
                TimersManager.SetTimer(this, 1f, (uint) powerupsData.armorCooldown, this.UpdateArmorTimer);
            }
        }

        /// <summary>
        /// Same spend sequence, applied to slot 2.
        /// </summary>
        public void UpdateComboBulletsButton()
        {
            powerupsButtons[2].interactable = false;
            powerupsCount[2] = powerupsCount[2] - 1;
            powerupsCounters[2].text = powerupsCount[2].ToString();

            DBManager.SetPlayerData(itemsID[2], new JSONData(powerupsCount[2]));

            if (powerupsCount[2] == 0)
            {
                powerupsCounters[2].enabled = false;
            }
            else
            {
                isComboBulletsOnCooldown = true;
                TimersManager.SetTimer(this, 1f, (uint) powerupsData.comboBulletsCooldown, this.UpdateComboBulletsTimer);
            }
        }

        /// <summary>
        /// Slot 3 spend; in the tutorial the single lent grenade drops the count from 1 to 0, so
        /// the counter hides and no cooldown starts.
        /// </summary>
        public void UpdateGrenadeButton()
        {
            powerupsButtons[3].interactable = false;
            powerupsCount[3] = powerupsCount[3] - 1;
            powerupsCounters[3].text = powerupsCount[3].ToString();

            // The tutorial's grenade is lent, not read from storage, so the stored count is kept.
            if (MadLevel.currentLevelName != "Tutorial")
                DBManager.SetPlayerData(itemsID[3], new JSONData(powerupsCount[3]));

            if (powerupsCount[3] == 0)
            {
                powerupsCounters[3].enabled = false;
            }
            else
            {
                isGrenadeOnCooldown = true;
                TimersManager.SetTimer(this, 1f, (uint) powerupsData.grenadeCooldown, this.UpdateGrenadeTimer);
            }
        }

        /// <summary>
        /// On EnableGrenade, slides the bar to showPosition over 0.3 seconds; in the tutorial the
        /// bar does not move.
        /// </summary>
        private void ActivatePowerupButtons(IMessage msg)
        {
            if (MadLevel.currentLevelName != "Tutorial")
            {
                transform.DOMove(showPosition.transform.position, 0.3f);
            }
        }

        /// <summary>
        /// Slides back to the position recorded in Start, in every level including the tutorial.
        /// </summary>
        private void DeactivatePowerupButtons(IMessage msg)
        {
            transform.DOMove(hidePosition, 0.3f);
        }

        /// <summary>
        /// Starts the first aid cooldown when FIRST_AID_USED arrives, without decrementing or
        /// saving stock, so only the button and timer change. With stock 0 the counter is hidden
        /// and no timer starts.
        /// </summary>
        private void OnPickupFirstAid(IMessage msg)
        {
            powerupsButtons[0].interactable = false;
            if (powerupsCount[0] == 0)
            {
                powerupsCounters[0].enabled = false;
            }
            else
            {
                isFirstAidOnCooldown = true;
                TimersManager.SetTimer(this, 1f, (uint) powerupsData.firstAidCooldown, this.UpdateFirstAidTimer);
            }
        }

        /// <summary>
        /// Armor counterpart of OnPickupFirstAid, acting on slot 1.
        /// </summary>
        private void OnPickupArmor(IMessage msg)
        {
            powerupsButtons[1].interactable = false;
            if (powerupsCount[1] == 0)
            {
                powerupsCounters[1].enabled = false;
            }
            else
            {
                isArmorOnCooldown = true;
                TimersManager.SetTimer(this, 1f, (uint) powerupsData.armorCooldown, this.UpdateArmorTimer);
            }
        }

        /// <summary>
        /// Combo bullets counterpart of OnPickupFirstAid, acting on slot 2.
        /// </summary>
        private void OnPickupComboBullet(IMessage msg)
        {
            powerupsButtons[2].interactable = false;
            if (powerupsCount[2] == 0)
            {
                powerupsCounters[2].enabled = false;
            }
            else
            {
                isComboBulletsOnCooldown = true;
                TimersManager.SetTimer(this, 1f, (uint) powerupsData.comboBulletsCooldown, this.UpdateComboBulletsTimer);
            }
        }
    }
}
