/*
 * Drives ScoringSystem, StreakTimer, MultiKillStreakTimer and ArmorScoring with ootii messages and
 * checks the world variables CurrentComboPoints, CurrentStreak and CurrentScore. MakeScoring
 * builds the system from bullet rows picked by CurrentWeapon plus fixed armor, destructible,
 * hostage and deflect rewards, and each hit message carries a DamageData whose target layer picks
 * what is scored. The streak tests connect ScoringSystem's start and stop events to a StreakTimer,
 * and a break banks combo points times streak into the score.
 */
using System.Collections.Generic;
using com.ootii.Messages;
using DarkTonic.CoreGameKit;
using Probinsyano2;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

namespace Game.Tests
{
    public class ScoringTests : EngineTest
    {
        /// <summary>
        /// Layers 20 to 26, named in the constructor so the scoring code recognises hits on them by
        /// name.
        /// </summary>
        const int Head = 20, Body = 21, SpecialHead = 22, SpecialBody = 23, Kevlar = 24, Helmet = 25, Shield = 26;

        ScoringSystem scoring;
        readonly List<string> labels = new List<string>();

        /// <summary>
        /// xUnit runs the constructor before each test, so the layer names and a combo multiplier
        /// of 1 are in place every time.
        /// </summary>
        public ScoringTests()
        {
            string[] names = { "EnemyHead", "EnemyBody", "SpecialEnemyHead", "SpecialEnemyBody", "Kevlar", "Helmet", "Shield" };
            for (int i = 0; i < names.Length; i++) LayerMask.SetLayerName(Head + i, names[i]);
            Var("ComboBulletsMultiplier").CurrentIntValue = 1;
        }

        static InGameWorldVariable Var(string name) { return WorldVariableTracker.GetWorldVariable(name); }

        static UnityEvent Event(object owner, string field) { return EngineHost.Get<UnityEvent>(owner, field); }

        /// <summary>
        /// Creates a ScriptableObject and lets the caller fill it before use.
        /// </summary>
        static T Asset<T>(System.Action<T> fill) where T : ScriptableObject
        {
            var asset = ScriptableObject.CreateInstance<T>();
            fill(asset);
            return asset;
        }

        // Kevlar, helmet, shield: combo points 1, 2, 3; streak 4, 5, 6.
        static ArmorScoreData Armor(RewardType reward) => Asset<ArmorScoreData>(a => {
            a.rewardOnHit = a.rewardOnRemoved = reward;
            a.kevlarComboPoints = 1; a.helmetComboPoints = 2; a.shieldComboPoints = 3;
            a.kevlarStreak = 4; a.helmetStreak = 5; a.shieldStreak = 6; });

        // Weapon rows: 0 (Glock) head 5 / body 2, then 1 to 3 head 10 / body 4.
        void MakeScoring(RewardType reward = RewardType.COMBO_POINTS)
        {
            scoring = Make<ScoringSystem>();
            var rows = new List<BulletType> { Asset<BulletType>(b => { b.HeadComboPoints = 5; b.BodyComboPoints = 2; }) };
            for (int i = 1; i < 4; i++) rows.Add(Asset<BulletType>(b => { b.HeadComboPoints = 10; b.BodyComboPoints = 4; }));
            // List position is the CurrentWeapon value; the kill theory expects weapon 4, past the
            // last row, to score like row 0.
            EngineHost.Set(scoring, "bulletData", rows);
            EngineHost.Set(scoring, "armorScoreData", Armor(reward));
            EngineHost.Set(scoring, "destructibleScoreData", Asset<DestructibleScoreData>(d => { d.rewardOnHit = reward; d.score = 7; }));
            EngineHost.Set(scoring, "hostageScoreData", Asset<HostageScoreData>(d => { d.rewardOnHit = reward; d.score = 8; }));
            EngineHost.Set(scoring, "bulletDeflectScoreData", Asset<BulletDeflectScoreData>(d => { d.rewardOnHit = reward; d.score = 9; }));
            // Hit labels from onEnemyHit collect in this test's labels list.
            EngineHost.Get<UnityEvents.S>(scoring, "onEnemyHit").AddListener(labels.Add);
            // One step so the system has started before any hit arrives.
            EngineHost.Step();
        }

        static void Hit(string message, int layer)
        {
            // A bare object on the given layer is the hit target; the value 1 does not enter the
            // expected points.
            var part = new GameObject("Part") { layer = layer };
            MessageDispatcher.SendMessageData(message, new DamageData { value = 1, target = part.transform });
        }

        static int Points => Var("CurrentComboPoints").CurrentIntValue;
        static int Streak => Var("CurrentStreak").CurrentIntValue;

        [Fact]
        public void HeadshotKillThroughDamagePipelineScoresComboPointsAndStreak()
        {
            MakeScoring();
            // Enemy root: Killable (10 HP), buffer, dispatcher sending EnemyKilled on death.
            var enemy = new GameObject("Enemy");
            // Built inactive so the buffer, dispatcher and listener are wired before any of them
            // starts.
            enemy.SetActive(false);
            var killable = enemy.AddComponent<Killable>();
            killable.hitPoints.Value = 10;
            var buffer = enemy.AddComponent<DamageBuffer>();
            EngineHost.Set(buffer, "killable", killable);
            var dispatcher = enemy.AddComponent<DamageDataDispatcher>();
            // On death the dispatcher sends ENEMY_KILLED with the damage data the buffer holds.
            EngineHost.Set(dispatcher, "eventName", MessageEvents.ENEMY_KILLED);
            EngineHost.Set(dispatcher, "damageBuffer", buffer);
            enemy.AddComponent<KillableListenerCustom>().OnHealthDepleted.AddListener(dispatcher.SendDamageEvent);
            buffer.OnDamaged.AddListener(killable.TakeDamage);
            // Head collider: a Damageable that names itself as the hit part.
            var head = new GameObject("Head") { layer = Head };
            head.transform.SetParent(enemy.transform);
            var damageable = head.AddComponent<Damageable>();
            EngineHost.Set(damageable, "source", head.transform);
            // Damage on the head passes through the buffer, so the kill reports the head's
            // transform as the target.
            damageable.OnDamaged.AddListener(buffer.DealDamage);
            enemy.SetActive(true);
            EngineHost.Step();

            DamageData sent = null;
            MessageDispatcher.AddListener(MessageEvents.ENEMY_KILLED, m => sent = (DamageData)m.Data);
            // 50 damage against 10 hit points; the kill message is expected to carry 10, not 50.
            damageable.DealDamage(50);

            Assert.Equal(10, sent.value);
            Assert.Same(head.transform, sent.target);
            // A head kill with weapon 0 scores that row's 5 points and starts a streak of 1.
            Assert.Equal(5, Points);
            Assert.Equal(1, Streak);
            Assert.Equal(new[] { "Glock" }, labels);
        }

        [Theory]
        [InlineData(Head, 0, 1, 5, 1, "Glock")]
        [InlineData(Body, 1, 1, 4, 1, "Special")]
        [InlineData(SpecialHead, 3, 2, 40, 1, "Combo")]   // special doubles, combo bullets double again
        [InlineData(SpecialBody, 4, 1, 4, 1, null)]       // weapon 4 scores with the Glock row, no label
        [InlineData(0, 0, 1, 0, 0, "Glock")]              // any other layer gives nothing
        public void KillScoresByHitLayerWeaponAndComboAndSendsLabel(int layer, int weapon, int multiplier, int points, int streak, string label)
        {
            MakeScoring();
            Var("CurrentWeapon").CurrentIntValue = weapon;
            Var("ComboBulletsMultiplier").CurrentIntValue = multiplier;
            // For example, a special head with weapon 3 and multiplier 2 gives 10 × 2 × 2 = 40;
            // the expected label follows weapon and multiplier, not the layer.
            Hit(MessageEvents.ENEMY_KILLED, layer);
            Assert.Equal(points, Points);
            Assert.Equal(streak, Streak);
            Assert.Equal(label == null ? new string[0] : new[] { label }, labels);
        }

        [Fact]
        public void BossHitScoresLikeAKillWithoutLabel()
        {
            MakeScoring();
            // A boss hit on the body gives the Glock row's 2 body points and a streak of 1.
            Hit(MessageEvents.BOSS_HIT, Body);
            Assert.Equal(2, Points);
            Assert.Equal(1, Streak);
            Assert.Empty(labels);
        }

        [Theory]
        [InlineData(3, 3)]
        [InlineData(0, 1)]
        public void NewStreakStartsAtBonusStreakThenGrowsByOne(int bonus, int first)
        {
            MakeScoring();
            Var("BonusStreak").CurrentIntValue = bonus;
            // SetStreak runs after BonusStreak is set; the first kill then opens the streak at the
            // bonus, or at 1 when the bonus is 0.
            scoring.SetStreak();
            Hit(MessageEvents.ENEMY_KILLED, Head);
            Assert.Equal(first, Streak);
            Hit(MessageEvents.ENEMY_KILLED, Body);
            Assert.Equal(first + 1, Streak);
        }

        [Theory]
        [InlineData(Kevlar, RewardType.COMBO_POINTS, 1, 1)]
        [InlineData(Helmet, RewardType.COMBO_POINTS, 2, 1)]
        [InlineData(Shield, RewardType.COMBO_POINTS, 3, 1)]
        [InlineData(Kevlar, RewardType.STREAK, 1, 5)]
        [InlineData(Helmet, RewardType.STREAK, 1, 6)]
        [InlineData(Shield, RewardType.STREAK, 1, 7)]
        [InlineData(Head, RewardType.COMBO_POINTS, 0, 0)]
        public void ArmorHitRewardsByArmorLayer(int layer, RewardType reward, int points, int streak)
        {
            MakeScoring(reward);
            // Combo rewards give the armor's points (1, 2, 3) and a new streak of 1; streak
            // rewards give 1 point and the armor's streak plus one (4+1, 5+1, 6+1); a Head layer
            // gets nothing.
            Hit(MessageEvents.ARMOR_HIT, layer);
            Assert.Equal(points, Points);
            Assert.Equal(streak, Streak);
        }

        [Theory]
        [InlineData(MessageEvents.DESTRUCTIBLE_HIT, RewardType.COMBO_POINTS, false, 7, 1)]
        [InlineData(MessageEvents.DESTRUCTIBLE_HIT, RewardType.STREAK, false, 1, 8)]   // a new streak: reward + 1, points raised to 1
        [InlineData(MessageEvents.HOSTAGE_RESCUED, RewardType.COMBO_POINTS, true, 13, 1)]
        [InlineData(MessageEvents.HOSTAGE_RESCUED, RewardType.STREAK, false, 1, 9)]
        [InlineData(MessageEvents.BULLET_DEFLECTED, RewardType.COMBO_POINTS, false, 9, 1)]
        [InlineData(MessageEvents.BULLET_DEFLECTED, RewardType.STREAK, true, 5, 10)]   // a running streak grows by the reward
        public void DestructibleHostageAndDeflectRewardAsConfigured(string message, RewardType reward, bool afterKill, int points, int streak)
        {
            MakeScoring(reward);
            if (afterKill) Hit(MessageEvents.ENEMY_KILLED, Head);
            // No data is sent; the reward comes from the configured asset: a hostage after a head
            // kill adds 8 to 5 = 13, and a deflect after a kill adds 9 to the running streak of 1
            // = 10.
            MessageDispatcher.SendMessageData(message, null);
            Assert.Equal(points, Points);
            Assert.Equal(streak, Streak);
        }

        // ---- streak timer and banking ----

        StreakTimer timer;
        /// <summary>
        /// Counts onStreakBroken; starts at 0 in each test's fresh instance.
        /// </summary>
        int breaks;

        void MakeStreakTimer(int limit = 5)
        {
            MakeScoring();
            timer = Make<StreakTimer>();
            // The limit is the seconds without a scoring event before a break.
            EngineHost.Set(timer, "streakData", Asset<StreakData>(d => d.timeLimit = limit));
            Event(timer, "onStreakBroken").AddListener(() => breaks++);
            // StartTimer(0) starts counting with no delay whenever scoring asks, and
            // stopStreakTimer stops it.
            Event(scoring, "startStreakTimer").AddListener(() => timer.StartTimer(0f));
            Event(scoring, "stopStreakTimer").AddListener(timer.StopTimer);
            EngineHost.Step();
        }

        [Fact]
        public void StreakBreaksWhenNoScoringEventForTheTimeLimit()
        {
            MakeStreakTimer();
            Hit(MessageEvents.ENEMY_KILLED, Head);
            EngineHost.Run(4f, 0.25f);
            Hit(MessageEvents.ENEMY_KILLED, Head);   // restarts the countdown
            // 4 s, a kill, then 4.75 s stays short of the 5 s limit; the next 0.25 s step reaches
            // it.
            EngineHost.Run(4.75f, 0.25f);
            Assert.Equal(0, breaks);
            EngineHost.Step(0.25f);
            Assert.Equal(1, breaks);
            // No new kill restarts the timer, so no second break follows.
            EngineHost.Run(10f, 0.25f);
            Assert.Equal(1, breaks);
        }

        [Fact]
        public void StreakTimerStartedWithDelayWaitsBeforeCounting()
        {
            MakeStreakTimer(2);
            // A 3 s delay then the 2 s limit: no break by 4.5 s, one by 5.5 s.
            timer.StartTimer(3f);
            EngineHost.Run(4.5f, 0.25f);
            Assert.Equal(0, breaks);
            EngineHost.Run(1f, 0.25f);
            Assert.Equal(1, breaks);
        }

        [Theory]
        [InlineData(MessageEvents.PLAYER_HIT)]
        [InlineData(MessageEvents.HOSTAGE_KILLED)]
        [InlineData(MessageEvents.MISSION_FINISHED)]
        public void StreakBreaksAtOnceOnPlayerHitHostageKilledOrMissionEnd(string message)
        {
            MakeStreakTimer();
            Hit(MessageEvents.ENEMY_KILLED, Head);
            EngineHost.Step(0.25f);
            timer.StartTimer(1f);   // dropped by the break
            // The message alone breaks the streak at once, with no data needed.
            MessageDispatcher.SendMessage(message);
            Assert.Equal(1, breaks);
            EngineHost.Run(10f, 0.25f);
            Assert.Equal(1, breaks);
        }

        [Fact]
        public void BrokenStreakBanksComboTimesStreakIntoScore()
        {
            MakeStreakTimer();
            var display = HudTests.MakeComboDisplay();
            var combo = EngineHost.Get<GameObject>(display, "combo");
            // The display moves the text on a break, so the combo object is expected hidden
            // afterwards.
            Event(timer, "onStreakBroken").AddListener(display.MoveText);
            // The HUD redraws whenever either world variable changes.
            foreach (string name in new[] { "CurrentComboPoints", "CurrentStreak" })
            {
                var listener = Make<WorldVariableListenerCustom>(name);
                listener.variableName = name;
                Event(listener, "OnValueUpdated").AddListener(() => display.UpdateText(true));
            }
            EngineHost.Step();
            // The score starts at 100 so the banked amount is easy to see.
            Var("CurrentScore").CurrentIntValue = 100;

            Hit(MessageEvents.ENEMY_KILLED, Head);
            Hit(MessageEvents.ENEMY_KILLED, Body);
            // Head 5 plus body 2 gives 7 points over a streak of 2, shown as 7 x 2.
            Assert.Equal("7 x 2", EngineHost.Get<TMPro.TextMeshProUGUI>(display, "comboStreakText").text);
            Assert.True(combo.activeSelf);

            // 5.5 s without a kill breaks the streak: 100 + 7 × 2 = 114, and both counters return
            // to 0.
            EngineHost.Run(5.5f, 0.25f);
            Assert.Equal(114, Var("CurrentScore").CurrentIntValue);
            Assert.Equal(0, Points);
            Assert.Equal(0, Streak);
            Assert.False(combo.activeSelf);
        }

        // ---- multi-kill ----

        [Theory]
        [InlineData(0.3f, 1)]
        [InlineData(0.8f, 0)]
        public void KillsWithinTimeLimitGiveMultiKillBonus(float gap, int shown)
        {
            // Two kills within 0.5 s earn 30 combo points and show the effect; a 0.3 s gap is
            // inside the limit, 0.8 s is not.
            var data = Asset<MultiKillStreakData>(d => { d.timeLimit = 0.5f; d.bonusComboPoints = 30; });
            var effect = new GameObject("MultiKillFx");
            effect.SetActive(false);
            var display = Make<MultiKillStreakDisplayHandler>();
            EngineHost.Set(display, "multiKillEffect", effect);
            var go = new GameObject("MultiKill");
            go.SetActive(false);
            // Built inactive so the data is in place before the timer starts.
            var multi = go.AddComponent<MultiKillStreakTimer>();
            EngineHost.Set(multi, "multiKillStreakData", data);
            Event(multi, "onMultiKillStreak").AddListener(display.ShowMultiKillEffect);
            go.SetActive(true);

            // A second of quiet first, so the first kill opens a fresh count.
            EngineHost.Run(1f, 0.1f);
            MessageDispatcher.SendMessage(MessageEvents.ENEMY_KILLED);
            EngineHost.Run(gap, 0.1f);
            MessageDispatcher.SendMessage(MessageEvents.ENEMY_KILLED);
            Assert.Equal(shown * 30, Points);
            Assert.Equal(shown == 1, effect.activeSelf);
            // After a pause, the next kill starts a new count.
            multi.enabled = false;
            multi.enabled = true;
            EngineHost.Run(1f, 0.1f);
            MessageDispatcher.SendMessage(MessageEvents.ENEMY_KILLED);
            Assert.Equal(shown * 30, Points);
        }

        [Theory]
        [InlineData("AddKevlarStreakBonus", RewardType.COMBO_POINTS, 0, 0, 1, 1)]
        [InlineData("AddHelmetStreakBonus", RewardType.COMBO_POINTS, 3, 0, 2, 3)]
        [InlineData("AddShieldStreakBonus", RewardType.STREAK, 3, 0, 1, 9)]    // shield streak 6 + bonus 3
        [InlineData("AddKevlarStreakBonus", RewardType.STREAK, 3, 2, 1, 6)]    // running streak 2 + kevlar 4
        public void RemovedArmorRewardsComboPointsOrStreak(string removed, RewardType reward, int bonus, int running, int points, int streak)
        {
            var armor = Make<ArmorScoring>();
            EngineHost.Set(armor, "armorScoreData", Armor(reward));
            Var("BonusStreak").CurrentIntValue = bonus;
            // A running streak of 2 is built on instead of the bonus.
            Var("CurrentStreak").CurrentIntValue = running;
            // SendMessage calls the named method on the ArmorScoring object. Combo rewards give
            // the armor's points and a streak starting at BonusStreak (1 when it is 0), while
            // streak rewards give 1 point and add the armor's streak to the running streak or,
            // with none running, to the bonus: 3 + 6 = 9, 2 + 4 = 6.
            armor.SendMessage(removed);
            Assert.Equal(points, Points);
            Assert.Equal(streak, Streak);
        }
    }
}
