/*
 * Turns gameplay moments into objective messages sent through MessageDispatcher, with one method
 * per kind of event. Each message's type is an ObjectiveType name, and for most senders the data
 * is that same name. The powerup methods instead share the UsePowerup type and tell the powerups
 * apart by a MessageEvents constant in the data. Every public sender returns without sending while
 * the current level is named Tutorial. SendDefeatByEvent reads world variables to pick one of
 * three private defeat senders.
 */
using UnityEngine;
using com.ootii.Messages;
using DarkTonic.CoreGameKit;

namespace Probinsyano2
{
    public class ObjectiveEventSender : MonoBehaviour
    {
        void Start()
        {
        }

        public void SendAbsorbArmorPowerupEvent()
        {
            // Absorbing armor counts only outside the tutorial and only while the ArmorActivated
            // world variable is nonzero; either condition alone blocks the message.
            if (MadLevelManager.MadLevel.currentLevelName == "Tutorial" ||
                WorldVariableTracker.GetWorldVariable("ArmorActivated").CurrentIntValue == 0)
                return;

            ObjectiveType type = ObjectiveType.AbsorbArmorPowerup;

            // Type and data are the same enum name string, and every send in this class passes a
            // trailing 0.
            MessageDispatcher.SendMessageData(type.ToString(),
                ObjectiveType.AbsorbArmorPowerup.ToString(), 0);
        }

        public void SendDefeatBossEvent()
        {
            // Every public sender below repeats this tutorial guard before sending.
            if (MadLevelManager.MadLevel.currentLevelName == "Tutorial")
                return;

            ObjectiveType type = ObjectiveType.DefeatBoss;

            MessageDispatcher.SendMessageData(type.ToString(),
                ObjectiveType.DefeatBoss.ToString(), 0);
        }

        /// <summary>
        /// Sends a message to the ObjectivesEventsHandler that an enemy was defeated
        /// </summary>
        public void SendDefeatEnemiesEvent()
        {
            if (MadLevelManager.MadLevel.currentLevelName == "Tutorial")
                return;

            ObjectiveType type = ObjectiveType.DefeatEnemies;
            MessageDispatcher.SendMessageData(type.ToString(), ObjectiveType.DefeatEnemies.ToString(), 0);
        }

        public void SendDeflectBulletsEvent()
        {
            if (MadLevelManager.MadLevel.currentLevelName == "Tutorial")
                return;

            ObjectiveType type = ObjectiveType.DeflectBullets;

            MessageDispatcher.SendMessageData(type.ToString(),
                ObjectiveType.DeflectBullets.ToString(), 0);
        }

        public void SendDestroyShieldsEvent()
        {
            if (MadLevelManager.MadLevel.currentLevelName == "Tutorial")
                return;

            ObjectiveType type = ObjectiveType.DestroyShields;

            MessageDispatcher.SendMessageData(type.ToString(),
                ObjectiveType.DestroyShields.ToString(), 0);
        }

        public void SendGetHeadShotsEvent()
        {
            if (MadLevelManager.MadLevel.currentLevelName == "Tutorial")
                return;

            ObjectiveType type = ObjectiveType.GetHeadShots;

            MessageDispatcher.SendMessageData(type.ToString(),
                ObjectiveType.GetHeadShots.ToString(), 0);
        }

        public void SendGetMultiKillEvent()
        {
            if (MadLevelManager.MadLevel.currentLevelName == "Tutorial")
                return;

            ObjectiveType type = ObjectiveType.GetMultiKill;

            MessageDispatcher.SendMessageData(type.ToString(),
                ObjectiveType.GetMultiKill.ToString(), 0);
        }

        public void SendNoHitEvent()
        {
            if (MadLevelManager.MadLevel.currentLevelName == "Tutorial")
                return;

            ObjectiveType type = ObjectiveType.NoHit;

            MessageDispatcher.SendMessageData(type.ToString(),
                ObjectiveType.NoHit.ToString(), 0);
        }

        public void SendRemoveKevlarsEvent()
        {
            if (MadLevelManager.MadLevel.currentLevelName == "Tutorial")
                return;

            ObjectiveType type = ObjectiveType.RemoveKevlars;

            MessageDispatcher.SendMessageData(type.ToString(),
                ObjectiveType.RemoveKevlars.ToString(), 0);
        }

        /// <summary>
        /// Sends a message to the ObjectivesEventsHandler that a hostage was rescued
        /// </summary>
        public void SendRescueHostagesEvent()
        {
            if (MadLevelManager.MadLevel.currentLevelName == "Tutorial")
                return;

            ObjectiveType type = ObjectiveType.RescueHostages;
            MessageDispatcher.SendMessageData(type.ToString(), ObjectiveType.RescueHostages.ToString(), 0);
        }

        public void SendUseArmorPowerupEvent()
        {
            if (MadLevelManager.MadLevel.currentLevelName == "Tutorial")
                return;

            // All four powerup methods send under the single UsePowerup type, so a listener can
            // tell armor, combo bullets, first aid and grenade apart only by this data value.
            MessageDispatcher.SendMessageData(ObjectiveType.UsePowerup.ToString(), MessageEvents.OBJECTIVE_ARMOR, 0);
        }
        public void SendUseComboBulletsPowerupEvent()
        {
            if (MadLevelManager.MadLevel.currentLevelName == "Tutorial")
                return;

            MessageDispatcher.SendMessageData(ObjectiveType.UsePowerup.ToString(), MessageEvents.OBJECTIVE_COMBOBULLETS, 0);
        }
        public void SendUseFirstAidPowerupEvent()
        {
            if (MadLevelManager.MadLevel.currentLevelName == "Tutorial")
                return;

            MessageDispatcher.SendMessageData(ObjectiveType.UsePowerup.ToString(), MessageEvents.OBJECTIVE_FIRSTAID, 0);
        }
        public void SendUseGrenadePowerupEvent()
        {
            if (MadLevelManager.MadLevel.currentLevelName == "Tutorial")
                return;

            MessageDispatcher.SendMessageData(ObjectiveType.UsePowerup.ToString(), MessageEvents.OBJECTIVE_GRENADE, 0);
        }

        /// <summary>
        /// The three private defeat senders have no tutorial check of their own; within this class
        /// they are reached only through SendDefeatByEvent, which checks first.
        /// </summary>
        void SendDefeatCardoPistolEvent()
        {
            ObjectiveType type = ObjectiveType.DefeatCardoPistol;

            MessageDispatcher.SendMessageData(type.ToString(), ObjectiveType.DefeatCardoPistol.ToString(), 0);
        }

        void SendDefeatSpecialWeaponEvent()
        {
            ObjectiveType type = ObjectiveType.DefeatSpecialWeapon;

            MessageDispatcher.SendMessageData(type.ToString(), ObjectiveType.DefeatSpecialWeapon.ToString(), 0);
        }

        void SendDefeatComboBulletsEvent()
        {
            ObjectiveType type = ObjectiveType.DefeatComboBullets;

            MessageDispatcher.SendMessageData(type.ToString(), ObjectiveType.DefeatComboBullets.ToString(), 0);
        }

        /// <summary>
        /// Sends a defeat event for the weapon kind used: pistol, special weapon or combo bullets
        /// </summary>
        public void SendDefeatByEvent()
        {
            if (MadLevelManager.MadLevel.currentLevelName == "Tutorial")
                return;

            // Stays empty when no branch matches, and then nothing is sent.
            string defeatedByType = string.Empty;

            // Combo takes priority: a ComboBulletsMultiplier above 1 means Combo unless
            // CurrentWeapon is 4. Otherwise weapon 0 is Pistol and weapons 1 to 3 are Special. For
            // example, multiplier 2 with weapon 0 gives Combo, and multiplier 1 with weapon 0
            // gives Pistol. Multiplier 3 with weapon 4 skips Combo and matches no weapon, so no
            // defeat event goes out.
            if(WorldVariableTracker.GetWorldVariable("ComboBulletsMultiplier").CurrentIntValue > 1
                && WorldVariableTracker.GetWorldVariable("CurrentWeapon").CurrentIntValue != 4)
                defeatedByType = "Combo";
            else if (WorldVariableTracker.GetWorldVariable("CurrentWeapon").CurrentIntValue == 0)
                defeatedByType = "Pistol";
            else if (WorldVariableTracker.GetWorldVariable("CurrentWeapon").CurrentIntValue == 1
                || WorldVariableTracker.GetWorldVariable("CurrentWeapon").CurrentIntValue == 2
                || WorldVariableTracker.GetWorldVariable("CurrentWeapon").CurrentIntValue == 3)
                defeatedByType = "Special";

            // The label only links the checks above to these calls; each value maps to exactly one
            // private sender.
            if (defeatedByType == "Pistol")
                SendDefeatCardoPistolEvent();
            else if (defeatedByType == "Special")
                SendDefeatSpecialWeaponEvent();
            else if (defeatedByType == "Combo")
                SendDefeatComboBulletsEvent();
            
        }
    }
}
