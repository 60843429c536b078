/*
 * Exercises the player's and the bosses' health wiring end to end. Each test builds a Killable
 * through the helpers and attaches listeners and HUD handlers to it. It then drives damage or
 * MessageDispatcher messages and asserts on hit points, bar values, counted UnityEvents and the
 * message types heard. Player must run before HealthBar, because the bar handler is loaded with
 * the player field. BossBar builds the hidden boss HUD and Boss builds a boss whose hits reach
 * that HUD as BOSS_HIT messages. The heard list and raised dictionary belong to the test instance;
 * the helpers fill them and the assertions read them.
 */
using System.Collections.Generic;
using com.ootii.Messages;
using Com.LuisPedroFonseca.ProCamera2D;
using DarkTonic.CoreGameKit;
using Probinsyano2;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.CombatScene;

namespace Game.Tests
{
    public class HealthTests : EngineTest
    {
        /// <summary>
        /// Message types in arrival order from the listeners Hear adds; tests compare whole
        /// sequences, so order matters.
        /// </summary>
        readonly List<string> heard = new List<string>();
        /// <summary>
        /// Call counts keyed by UnityEvent name, filled by the listeners Count adds.
        /// </summary>
        readonly Dictionary<string, int> raised = new Dictionary<string, int>();
        /// <summary>
        /// Made in the constructor, so a shake component exists before any test builds its scene;
        /// its presetsPlayed list is what the camera assertions read.
        /// </summary>
        readonly ProCamera2DShake shake;
        Killable player;

        public HealthTests() { shake = Make<ProCamera2DShake>("Camera"); }

        void Hear(params string[] types)
        {
            // Each listener appends the message's Type, so a type listed here is recorded every
            // time it is sent, duplicates included.
            foreach (string type in types) MessageDispatcher.AddListener(type, m => heard.Add(m.Type));
        }

        /// <summary>Counts each call of the named UnityEvents of c in raised.</summary>
        void Count(Component c, params string[] events)
        {
            foreach (string name in events)
            {
                // Set to 0 before subscribing, so reading raised[name] gives 0 for an event that
                // never fires instead of throwing a missing-key exception.
                raised[name] = 0;
                // The event is fetched by field name; a C# foreach variable is fresh per
                // iteration, so each lambda increments its own entry.
                EngineHost.Get<UnityEvent>(c, name).AddListener(() => raised[name]++);
            }
        }

        /// <summary>
        /// Builds a player Killable with the given hit points, a collider and a
        /// PlayerKillableListener pointed at it, and counts four of the listener's events. It then
        /// steps the engine once before the test acts.
        /// </summary>
        void Player(int hitPoints)
        {
            player = Make<Killable>("Player");
            player.hitPoints.Value = hitPoints;
            player.gameObject.AddComponent<BoxCollider>();
            var listener = player.gameObject.AddComponent<PlayerKillableListener>();
            EngineHost.Set(listener, "playerKillable", player);
            Count(listener, "OnMissionFinished", "OnTakingDamage", "OnHealthDepleted", "OnDamagePrevented");
            EngineHost.Step();
        }

        EnergyBar HealthBar()
        {
            var bar = Make<EnergyBar>("HealthBar");
            // A maximum of 3 matches the three hit points the bar tests give the player.
            bar.valueMax = 3;
            Load<HealthBarHandler>("HealthBarHandler", ("bar", bar), ("playerKillable", player));
            // A HitEffectHandler is made here so its aura and health-pack events can be counted
            // alongside the bar.
            Count(Make<HitEffectHandler>(), "OnTakingDamageAura", "OnHealthPackUsed");
            return bar;
        }

        [Fact]
        public void EnemyBulletHittingPlayerLowersHealthBarAndShakesCamera()
        {
            Player(3);
            var bar = HealthBar();
            Hear(MessageEvents.PLAYER_HIT);
            var bullet = Make<SphereCollider>("EnemyBullet");
            bullet.isTrigger = true;
            bullet.gameObject.AddComponent<Killable>();
            // The bullet is stepped once 5 units away along z, so moving it to the origin
            // afterwards is a new overlap with the player's collider.
            bullet.transform.position = new Vector3(0f, 0f, 5f);
            EngineHost.Step();

            bullet.transform.position = Vector3.zero;
            EngineHost.Step();
            // One bullet hit costs one point: 3 becomes 2 on both the Killable and the bar.
            Assert.Equal((2, 2), (player.currentHitPoints, bar.valueCurrent));
            Assert.Equal((1, 1), (raised["OnTakingDamageAura"], raised["OnTakingDamage"]));
            Assert.Equal(new[] { "PlayerHit" }, shake.presetsPlayed);
            Assert.Equal(new[] { MessageEvents.PLAYER_HIT }, heard);

            // Plain TakeDamage also moves the bar, from 2 to 1, so the bar follows damage that
            // does not come from a bullet.
            player.TakeDamage(1);
            Assert.Equal(1, bar.valueCurrent);
        }

        /// <summary>
        /// The hit effect is heard at every health level. At 3 hit points it comes after the aura,
        /// at 2 it is followed by the last-health message, and at 1 by the death message.
        /// </summary>
        [Theory]
        [InlineData(3, new[] { "OnTakingDamageAura", "OnTakingDamageHitEffect" })]
        [InlineData(2, new[] { "OnTakingDamageHitEffect", "OnLastHealth" })]
        [InlineData(1, new[] { "OnTakingDamageHitEffect", "PlayerDeath" })]
        public void HitFeedbackDependsOnHealthLeft(int hitPoints, string[] expected)
        {
            Player(hitPoints);
            Hear("OnTakingDamageAura", "OnTakingDamageHitEffect", "OnLastHealth", "PlayerDeath");
            player.TakeDamage(1);
            Assert.Equal(expected, heard);
            // Only the hit that takes the player from 1 to 0 raises OnHealthDepleted.
            Assert.Equal(hitPoints == 1 ? 1 : 0, raised["OnHealthDepleted"]);
        }

        [Theory]
        [InlineData(false, 1)]
        [InlineData(true, 0)]
        public void MissionFinishedEventOnlyForFlawlessRun(bool hit, int expected)
        {
            Player(3);
            // One hit before MISSION_FINISHED is enough to drop the OnMissionFinished count from 1
            // to 0.
            if (hit) player.TakeDamage(1);
            MessageDispatcher.SendMessage(MessageEvents.MISSION_FINISHED);
            Assert.Equal(expected, raised["OnMissionFinished"]);
        }

        [Fact]
        public void InvinciblePlayerOnlyRaisesDamagePrevented()
        {
            Player(3);
            // With isInvincible set, TakeDamage raises OnDamagePrevented once and no PLAYER_HIT
            // message is sent.
            player.isInvincible = true;
            Hear(MessageEvents.PLAYER_HIT);
            player.TakeDamage(1);
            Assert.Equal(1, raised["OnDamagePrevented"]);
            Assert.Empty(heard);
        }

        [Fact]
        public void FirstAidRefillsHealthBarAndPlaysHealEffect()
        {
            Player(3);
            var bar = HealthBar();
            player.TakeDamage(1);
            player.TakeDamage(1);
            // Two hits leave the bar at 1; FIRST_AID_USED refills it to its maximum of 3 and
            // raises OnHealthPackUsed once.
            MessageDispatcher.SendMessage(MessageEvents.FIRST_AID_USED);
            Assert.Equal(3, bar.valueCurrent);
            Assert.Equal(1, raised["OnHealthPackUsed"]);
        }

        [Fact]
        public void CameraShakerPlaysPlayerHitPreset()
        {
            Make<CameraShaker>().ShakeCamera();
            Assert.Equal(new[] { "PlayerHit" }, shake.presetsPlayed);
        }

        /// <summary>
        /// Boss HUD parts kept as fields so tests can read the bar, portrait and name that BossBar
        /// wired.
        /// </summary>
        EnergyBar bossBar;
        Image bossImage;
        TextMeshProUGUI bossText;
        Sprite[] sprites;

        GameObject BossBar()
        {
            // Four distinct sprites, so Assert.Same can tell which list entry the handler picked.
            sprites = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
            var barObj = new GameObject("BossBar");
            bossBar = barObj.AddComponent<EnergyBar>();
            bossImage = barObj.AddComponent<Image>();
            bossText = barObj.AddComponent<TextMeshProUGUI>();
            // Starts inactive; BOSS_SPAWNED is expected to show it, and BOSS_KILLED or
            // BOSS_ESCAPED to hide it.
            barObj.SetActive(false);
            // The parallel lists share one index: entry i selects sprite i, name i and multiplier
            // bossAppearances[i], as the portrait test checks.
            Load<BossHealthBarHandler>("BossHud", ("bossHealthBarObj", barObj), ("bossHealthBar", bossBar),
                ("bossImage", bossImage), ("bossText", bossText), ("bossSprites", new List<Sprite>(sprites)),
                ("bossNames", new List<string> { "Kidlat", "Bagyo", "Lindol", "Apoy" }), ("bossAppearances", new List<int> { 2, 3, 4, 5 }));
            EngineHost.Step();
            return barObj;
        }

        /// <summary>A boss whose damage goes Damageable → DamageBuffer → DamageDataDispatcher("BossHit"), as its prefab wires them.</summary>
        static Damageable Boss(string name, int hitPoints)
        {
            var killable = Make<Killable>(name);
            killable.hitPoints.Value = hitPoints;
            GameObject go = killable.gameObject;
            var buffer = go.AddComponent<DamageBuffer>();
            EngineHost.Set(buffer, "killable", killable);
            var dispatcher = go.AddComponent<DamageDataDispatcher>();
            EngineHost.Set(dispatcher, "eventName", MessageEvents.BOSS_HIT);
            EngineHost.Set(dispatcher, "damageBuffer", buffer);
            var damageable = go.AddComponent<Damageable>();
            EngineHost.Set(damageable, "source", go.transform);
            damageable.OnDamaged.AddListener(buffer.DealDamage);
            buffer.OnDamaged.AddListener(_ => dispatcher.SendDamageEvent());
            EngineHost.Step();
            return damageable;
        }

        [Fact]
        public void BossBarShowsScaledHealthFallsWithHitsAndHidesOnKill()
        {
            var barObj = BossBar();
            // The name holds Boss2, which selects entry 1 with multiplier 3, so 500 hit points
            // show as a bar of 1500.
            var boss = Boss("Boss2_Enforcer", 500);

            MessageDispatcher.SendMessageData(MessageEvents.BOSS_SPAWNED, boss.transform);
            Assert.True(barObj.activeSelf);
            Assert.Equal((1500, 1500), (bossBar.valueMax, bossBar.valueCurrent));
            // Damage reaches the bar unscaled: 40 damage takes 1500 to 1460.
            boss.DealDamage(40);
            Assert.Equal(1460, bossBar.valueCurrent);
            MessageDispatcher.SendMessage(MessageEvents.BOSS_KILLED);
            Assert.False(barObj.activeSelf);
        }

        [Fact]
        public void BossReappearingKeepsHealthLeftOnBar()
        {
            var barObj = BossBar();
            // Boss1 has multiplier 2, so 100 hit points show as 200.
            var boss = Boss("Boss1", 100);
            MessageDispatcher.SendMessageData(MessageEvents.BOSS_SPAWNED, boss.transform);
            boss.DealDamage(30);
            MessageDispatcher.SendMessage(MessageEvents.BOSS_ESCAPED);
            Assert.False(barObj.activeSelf);

            MessageDispatcher.SendMessageData(MessageEvents.BOSS_SPAWNED, boss.transform);
            Assert.True(barObj.activeSelf);
            // After 30 damage and an escape, the respawned bar shows the 170 left rather than
            // refilling to 200.
            Assert.Equal(170, bossBar.valueCurrent);
        }

        [Theory]
        [InlineData("Boss1", 0)]
        [InlineData("Boss2", 1)]
        [InlineData("Boss3", 2)]
        [InlineData("Boss4", 3)]
        public void BossBarTakesPortraitNameAndMultiplierByBossName(string name, int entry)
        {
            BossBar();
            // The Level prefix shows the boss key is found inside a longer object name.
            MessageDispatcher.SendMessageData(MessageEvents.BOSS_SPAWNED, Boss("Level" + name, 10).transform);
            Assert.Same(sprites[entry], bossImage.sprite);
            Assert.Equal(new[] { "Kidlat", "Bagyo", "Lindol", "Apoy" }[entry], bossText.text);
            // The maximum is hit points times the entry's multiplier, e.g. Boss3 gives 10 × 4 =
            // 40.
            Assert.Equal(10 * (entry + 2), bossBar.valueMax);
        }
    }
}
