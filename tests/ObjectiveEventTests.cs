/*
 * Checks that each ObjectiveEventSender method sends one message named after an ObjectiveType,
 * that the tutorial level sends none, that absorbing armor counts only while armor is activated,
 * and that a defeat is credited by the current weapon and combo multiplier. The constructor makes
 * the sender and listens to every ObjectiveType name, recording each message in sent.
 */
using System.Collections.Generic;
using com.ootii.Messages;
using DarkTonic.CoreGameKit;
using MadLevelManager;
using Probinsyano2;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ObjectiveEventTests : EngineTest
    {
        readonly ObjectiveEventSender sender;
        readonly List<string> sent = new List<string>();   // "type:data"

        public ObjectiveEventTests()
        {
            MadLevel.currentLevelName = "Mission1";
            sender = Make<ObjectiveEventSender>();
            // One listener per ObjectiveType name, so any objective message lands in sent.
            foreach (string type in System.Enum.GetNames(typeof(ObjectiveType)))
                MessageDispatcher.AddListener(type, m => sent.Add(m.Type + ":" + m.Data));
        }

        static void Set(string name, int value) { WorldVariableTracker.GetWorldVariable(name).CurrentIntValue = value; }

        /// <summary>
        /// Each entry pairs a method name with its expected message. The four power-up senders
        /// share the UsePowerup type and differ only by data. SendDefeatByEvent is expected to give
        /// DefeatCardoPistol in this test.
        /// </summary>
        static readonly string[][] Senders =
        {
            new[] { "SendAbsorbArmorPowerupEvent", "AbsorbArmorPowerup:AbsorbArmorPowerup" },
            new[] { "SendDefeatBossEvent", "DefeatBoss:DefeatBoss" },
            new[] { "SendDefeatEnemiesEvent", "DefeatEnemies:DefeatEnemies" },
            new[] { "SendDeflectBulletsEvent", "DeflectBullets:DeflectBullets" },
            new[] { "SendDestroyShieldsEvent", "DestroyShields:DestroyShields" },
            new[] { "SendGetHeadShotsEvent", "GetHeadShots:GetHeadShots" },
            new[] { "SendGetMultiKillEvent", "GetMultiKill:GetMultiKill" },
            new[] { "SendNoHitEvent", "NoHit:NoHit" },
            new[] { "SendRemoveKevlarsEvent", "RemoveKevlars:RemoveKevlars" },
            new[] { "SendRescueHostagesEvent", "RescueHostages:RescueHostages" },
            new[] { "SendUseArmorPowerupEvent", "UsePowerup:Armor" },
            new[] { "SendUseComboBulletsPowerupEvent", "UsePowerup:ComboBullets" },
            new[] { "SendUseFirstAidPowerupEvent", "UsePowerup:FirstAid" },
            new[] { "SendUseGrenadePowerupEvent", "UsePowerup:Grenade" },
            new[] { "SendDefeatByEvent", "DefeatCardoPistol:DefeatCardoPistol" },
        };

        [Fact]
        public void EachSenderSendsItsObjectiveMessage()
        {
            // Armor is activated first so the absorb sender is not held back.
            Set("ArmorActivated", 1);
            foreach (string[] pair in Senders)
            {
                sent.Clear();
                // Component.SendMessage calls the named method on the sender's GameObject.
                sender.SendMessage(pair[0]);
                Assert.Equal(new[] { pair[1] }, sent);
            }
        }

        [Fact]
        public void TutorialSendsNoObjectiveMessages()
        {
            MadLevel.currentLevelName = "Tutorial";
            Set("ArmorActivated", 1);
            foreach (string[] pair in Senders) sender.SendMessage(pair[0]);
            Assert.Empty(sent);
        }

        [Fact]
        public void AbsorbingArmorCountsOnlyWhileArmorIsActivated()
        {
            // ArmorActivated is not set in this test, and nothing is sent.
            sender.SendAbsorbArmorPowerupEvent();
            Assert.Empty(sent);
        }

        [Theory]
        [InlineData(2, 2, "DefeatComboBullets")]
        [InlineData(1, 1, "DefeatSpecialWeapon")]
        [InlineData(4, 2, null)]   // weapon 4 never counts as combo, nor as any weapon kind
        public void DefeatIsCreditedToTheWeaponKindUsed(int weapon, int multiplier, string type)
        {
            // Weapon 2 with multiplier 2 counts as a combo kill; weapon 1 counts as a
            // special-weapon kill.
            Set("CurrentWeapon", weapon);
            Set("ComboBulletsMultiplier", multiplier);
            sender.SendDefeatByEvent();
            Assert.Equal(type == null ? new string[0] : new[] { type + ":" + type }, sent);
        }
    }
}
