/*
 * Applies powerups when a POWERUP_ACTIVATED message arrives, unless the "BlockPowerupDropEffect"
 * world variable is 1. Each Use method first checks its cooldown flag on PowerupsDisplayHandler.
 * It then applies the effect to the player's Killable, found at Start by the "Player" tag, and
 * broadcasts a matching USED message. Armor and combo bullets are timed: a one-shot timer later
 * calls the Deactivate method, which restores the normal value and sends a DEACTIVATED message.
 * The Use methods are public, so they can also be called directly; only OnPowerupPickedUp checks
 * the block flag.
 */
using DarkTonic.CoreGameKit;
using UnityEngine;
using UnityEngine.Events;
using com.ootii.Messages;
using Timers;

namespace Probinsyano2
{
    public class PowerupsHandler : MonoBehaviour
    {
        [SerializeField] 
        PowerupsData powerupsData;

        [SerializeField]
        private PowerupsDisplayHandler powerupsDisplayHandler;

        private Killable playerKillable;

        // Use this for initialization
        void Start()
        {
            // If the player has no Killable, playerKillable is left unassigned.
            if (GameObject.FindWithTag("Player").GetComponent<Killable>() != null)
            {
                playerKillable = GameObject.FindWithTag("Player").GetComponent<Killable>();
            }
        }

        private void OnEnable()
        {
            MessageDispatcher.AddListener(MessageEvents.POWERUP_ACTIVATED, OnPowerupPickedUp);
        }

        private void OnDisable()
        {
            MessageDispatcher.RemoveListener(MessageEvents.POWERUP_ACTIVATED, OnPowerupPickedUp);
        }

        private void OnDestroy()
        {
            MessageDispatcher.RemoveListener(MessageEvents.POWERUP_ACTIVATED, OnPowerupPickedUp);
        }

        private void OnPowerupPickedUp(IMessage msg)
        {
            if (WorldVariableTracker.GetWorldVariable("BlockPowerupDropEffect").CurrentIntValue == 1)
            {
                return;
            }

            // The message data is unboxed as an int. Values other than 1, 2 and 3 fall through the
            // switch and do nothing.
            int powerupType = (int)msg.Data;

            switch (powerupType)
            {
                case 1: UseFirstAid(); break;
                case 2: UseArmor(); break;
                case 3: UseComboBullets(); break;
            }
        }

        public void UseFirstAid()
        {
            if (powerupsDisplayHandler.isFirstAidOnCooldown)
            {
                return;
            }

            // Refills health to the Killable's configured maximum.
            playerKillable.currentHitPoints = playerKillable.hitPoints.Value;

            MessageDispatcher.SendMessage(MessageEvents.FIRST_AID_USED);
        }

        public void UseArmor()
        {
            if (powerupsDisplayHandler.isArmorOnCooldown)
            {
                return;
            }

            playerKillable.isInvincible = true;
            // Sets the shared "ArmorActivated" flag to 1 while invincibility lasts, and
            // DeactivateArmor sets it back to 0.
            WorldVariableTracker.GetWorldVariable("ArmorActivated").CurrentIntValue = 1;

            TimersManager.SetTimer(
                this,
                powerupsData.armorDuration,    //Duration
                DeactivateArmor);       //Function

            MessageDispatcher.SendMessage(MessageEvents.ARMOR_USED);
        }

        public void UseComboBullets()
        {
            if (powerupsDisplayHandler.isComboBulletsOnCooldown)
            {
                return;
            }

            // ScoringSystem multiplies every enemy-hit score by this value and shows "Combo" on
            // kills while it is above 1. For example, a body hit worth 10 scores 20.
            WorldVariableTracker.GetWorldVariable("ComboBulletsMultiplier").CurrentIntValue = 2;

            TimersManager.SetTimer(
                this,
                powerupsData.comboBulletsDuration,    //Duration
                DeactivateComboBullets);       //Function            

            MessageDispatcher.SendMessage(MessageEvents.COMBO_BULLETS_USED);
        }

        public void UseGrenade()
        {
            // Uses string message names rather than MessageEvents constants. It ignores cooldowns
            // and the block flag.
            MessageDispatcher.SendMessageData("WeaponAcquired", 4);
            MessageDispatcher.SendMessage("GrenadeUsed");
        }

        private void DeactivateComboBullets()
        {
            WorldVariableTracker.GetWorldVariable("ComboBulletsMultiplier").CurrentIntValue = 1;
            MessageDispatcher.SendMessage(MessageEvents.COMBO_BULLETS_DEACTIVATED);
        }

        private void DeactivateArmor()
        {
            playerKillable.isInvincible = false;
            WorldVariableTracker.GetWorldVariable("ArmorActivated").CurrentIntValue = 0;
            MessageDispatcher.SendMessage(MessageEvents.ARMOR_DEACTIVATED);
        }
    }
}
