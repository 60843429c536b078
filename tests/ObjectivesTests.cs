/*
 * Runs the objectives system end to end. ObjectivesHolder turns pool assets into remaining
 * objectives per kind, ObjectivesSelector picks from them, CurrentObjectivesHandler fills the
 * current list of three, ObjectivesTracker raises progress from ObjectiveEventSender messages, and
 * the level-end popup's display, bars and timers pay rewards and start cooldowns. Boot builds the
 * system as one inactive GameObject, wires the holder's finished event to the handler, and runs 7
 * s. Tests then call Play for gameplay, EndLevel or Popup for the level end, and application
 * messages that save progress to PlayerPrefs before a fresh Boot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.ootii.Messages;
using DarkTonic.CoreGameKit;
using GarleLin;
using MadLevelManager;
using plyGame;
using Probinsyano2;
using SIS;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ObjectivesTests : EngineTest
    {
        CurrentObjectives current;
        ObjectiveData held;   // already in the list at start
        ObjectivesHolder holder;
        ObjectivesDisplayHandler display;
        readonly ObjectiveEventSender sender;
        readonly List<ObjectivesBar> bars = new List<ObjectivesBar>();
        readonly List<ObjectivesTimer> timers = new List<ObjectivesTimer>();

        /// <summary>
        /// ArmorActivated is set so the absorb-armor sender is not held back when Play sends it.
        /// </summary>
        public ObjectivesTests()
        {
            MadLevel.currentLevelName = "Mission1";
            WorldVariableTracker.GetWorldVariable("ArmorActivated").CurrentIntValue = 1;
            sender = Make<ObjectiveEventSender>();
        }

        /// <summary>
        /// Sets each named private field on the target, in the order given.
        /// </summary>
        static void Fill(object target, params (string, object)[] fields) { foreach (var (f, v) in fields) EngineHost.Set(target, f, v); }
        /// <summary>
        /// Gives UI components a GameObject that already has a RectTransform.
        /// </summary>
        static T Ui<T>() where T : Component { return new GameObject(typeof(T).Name, typeof(RectTransform)).AddComponent<T>(); }
        static ObjectiveData Objective() { return ScriptableObject.CreateInstance<ObjectiveData>(); }

        // A pool asset with one objective of each kind (goal 2), each also a Resources asset under its name.
        static ObjectivesPoolData Pool(string tag)
        {
            // Adds each objective to the pool list whose field name is the kind with a lower-case
            // first letter, so DefeatBoss goes to defeatBoss. Each objective is named tag plus
            // kind and registered under Objectives/, so a saved name can be loaded back on the
            // next start.
            var pool = ScriptableObject.CreateInstance<ObjectivesPoolData>();
            foreach (ObjectiveType t in Enum.GetValues(typeof(ObjectiveType)))
            {
                var o = Objective();
                // A goal of 2 means two plays complete it. The level-end tests show the reward of
                // 10 as 10 coins and the 60 XP as player XP, and a waiting time of 1 shows a
                // cooldown just under an hour.
                o.name = tag + t; o.category = t; o.goal = 2; o.rewardStars = 10; o.rewardXP = 60; o.waitingTime = 1; o.powerupName = "Grenade";
                EngineHost.RegisterResource("Objectives/" + o.name, o);
                string s = t.ToString();
                EngineHost.Get<List<ObjectiveData>>(pool, char.ToLower(s[0]) + s.Substring(1)).Add(o);
            }
            return pool;
        }

        // The persistent objectives system; the holder's finished event starts the handler, as wired in the scene.
        void Boot(params ObjectivesPoolData[] pools)
        {
            // A fresh list on each boot; held, when set, is placed in it before the system starts.
            current = ScriptableObject.CreateInstance<CurrentObjectives>();
            if (held != null) current.currentObjectives.Add(held);
            var go = new GameObject("ObjectivesSystem");
            go.SetActive(false);
            holder = go.AddComponent<ObjectivesHolder>();
            var selector = go.AddComponent<ObjectivesSelector>();
            var tracker = go.AddComponent<ObjectivesTracker>();
            var handler = go.AddComponent<CurrentObjectivesHandler>();
            Fill(holder, ("objectivePools", pools.ToList()));
            // As in the scene, the handler initializes only once the holder has finished getting
            // the remaining objectives.
            EngineHost.Get<UnityEvent>(holder, "OnGetRemainingObjectivesFinished").AddListener(handler.Initialize);
            Fill(selector, ("objectivesHolder", holder));
            Fill(tracker, ("currentObjectives", current));
            Fill(handler, ("currentObjectives", current), ("objectivesSelector", selector), ("objectivesTracker", tracker),
                ("objectivesTimeChecker", go.AddComponent<ObjectivesTimeChecker>()));
            go.SetActive(true);
            EngineHost.Run(7f);   // pools built after 5 s, saved names loaded 1 s later
        }

        // The sender's own method for the kind; UsePowerup objectives here count the grenade.
        void Play(ObjectiveType t, int times = 1)
        {
            // UsePowerup maps to the grenade sender, matching the pool's powerupName. Every other
            // kind calls Send, then the kind's name, then Event.
            for (int i = 0; i < times; i++)
                sender.SendMessage(t == ObjectiveType.UsePowerup ? "SendUseGrenadePowerupEvent" : "Send" + t + "Event");
        }

        // The level-end popup: three bars, each with its cooldown timer beside it, wired as in the scene.
        void Popup()
        {
            // Each bar's completed and incompleted events go to the display, and each timer's
            // finished event makes the display show its bar again.
            var go = new GameObject("ObjectivesPopup");
            go.SetActive(false);
            display = go.AddComponent<ObjectivesDisplayHandler>();
            for (int i = 0; i < 3; i++)
            {
                var bar = Ui<ObjectivesBar>();
                var timer = Ui<ObjectivesTimer>();
                Fill(timer, ("timerText", timer.gameObject.AddComponent<TextMeshProUGUI>()));
                Fill(bar, ("isPopup", true), ("objectiveTimer", timer), ("barImage", bar.gameObject.AddComponent<Image>()),
                    ("descriptionText", Ui<TextMeshProUGUI>()), ("percentageText", Ui<TextMeshProUGUI>()), ("originRefTransform", new GameObject().transform));
                EngineHost.Get<UnityEvents.I>(bar, "OnObjectiveCompleted").AddListener(display.OnCompleteObjective);
                EngineHost.Get<UnityEvent>(bar, "OnObjectiveIncompleted").AddListener(display.OnIncompleteObjective);
                EngineHost.Get<UnityEvents.I>(timer, "OnTimerFinished").AddListener(display.ShowBar);
                bars.Add(bar);
                timers.Add(timer);
            }
            // The display shares the current list with the system. The 0.5 s animationDuration is
            // what the 1.5 s wait in EndLevel outlasts.
            Fill(display, ("isPopup", true), ("currentObjectives", current), ("objectivesTimeChecker", go.AddComponent<ObjectivesTimeChecker>()),
                ("objectivesBars", bars), ("rankImage", Ui<Image>()), ("rankText", Ui<TextMeshProUGUI>()), ("xpBar", Ui<Image>()),
                ("rankSprites", new List<Sprite> { null, null }), ("rewardImage", Ui<Image>()), ("rewardText", Ui<TextMeshProUGUI>().gameObject.AddComponent<FormattedText>()),
                ("rewardCounterTransform", new GameObject().transform), ("counterAmount", Ui<TextMeshProUGUI>()), ("animationDuration", 0.5f));
            go.SetActive(true);
            EngineHost.Step();
        }

        /// <summary>
        /// Shows the popup and waits 1.5 s, longer than the 0.5 s bar animation, so the rewards are
        /// paid before the asserts.
        /// </summary>
        void EndLevel()
        {
            Popup();
            display.UpdateBars();
            EngineHost.Run(1.5f);
        }

        [Fact]
        public void StartChoosesThreeActiveObjectivesOfDistinctKindsFromThePool()
        {
            Boot(Pool("A"));
            var chosen = current.currentObjectives;
            // Expects three distinct kinds, none of them waiting. Each chosen kind's remaining
            // list is empty, since the pool holds one objective per kind.
            Assert.Equal(3, chosen.Select(o => o.category).Distinct().Count());
            Assert.All(chosen, o => Assert.False(o.isWaiting));   // the first three ever start active
            Assert.All(chosen, o => Assert.Empty(holder.remainingObjectives[(int)o.category]));
        }

        [Fact]
        public void ObjectiveAlreadyListedIsTrackedAndKeptInStepWithTheTwoAdded()
        {
            // A NoHit objective is in the list before boot; the handler adds two others.
            held = Objective();
            (held.category, held.goal, held.isWaiting) = (ObjectiveType.NoHit, 2, false);
            Boot(Pool("A"));
            Play(ObjectiveType.NoHit);
            Assert.Equal(1, held.progress);
            // After an objective-completed message with data 2, the list still spans three
            // distinct kinds, so the new pick skips the kinds already held.
            MessageDispatcher.SendMessageData(MessageEvents.OBJECTIVE_COMPLETED, 2);
            Assert.Equal(3, current.currentObjectives.Select(o => o.category).Distinct().Count());
        }

        [Fact]
        public void GameplayMessagesRaiseTheProgressOfCurrentObjectives()
        {
            Boot(Pool("A"));
            foreach (ObjectiveData o in current.currentObjectives) Play(o.category);
            // One play raises both the saved progress and this play's progress by one.
            Assert.All(current.currentObjectives, o => Assert.Equal((1, 1), (o.progress, o.playProgress)));
        }

        [Fact]
        public void LevelEndPaysACompletedObjectiveReplacesItAndStartsItsCooldown()
        {
            Boot(Pool("A"));
            var done = current.currentObjectives[0];
            // The first objective reaches its goal of 2; the second gets 1 of 2.
            Play(done.category, 2);
            Play(current.currentObjectives[1].category);
            WorldVariableTracker.GetWorldVariable("Coins").CurrentIntValue = 100;
            EndLevel();
            // The reward of 10 lifts 100 coins to 110, both in the world variable and in the
            // stored coin funds.
            Assert.Equal(110, WorldVariableTracker.GetWorldVariable("Coins").CurrentIntValue);
            Assert.Equal(110, DBManager.GetFunds("coins"));
            Assert.Equal(0.5f, EngineHost.Get<Image>(bars[1], "barImage").fillAmount);   // 1 of 2, this play's gain
            // The completed objective is replaced by a new one that is waiting. Its bar is hidden,
            // its cooldown timestamp is saved, and its timer shows just under an hour.
            var next = current.currentObjectives[0];
            Assert.NotSame(done, next);
            Assert.True(next.isWaiting);
            Assert.False(bars[0].gameObject.activeSelf);
            Assert.True(PlayerPrefs.HasKey("objectiveTimestamp0"));
            Assert.StartsWith("00:59:", timers[0].GetComponent<TextMeshProUGUI>().text);
        }

        [Fact]
        public void CompletedObjectiveXPGoesToThePlayerAndRaisesARankUp()
        {
            // A player tagged PlyData, with 0 XP and a level threshold of 50; one completed
            // objective's 60 XP passes it.
            var player = new GameObject("Cardo") { tag = "PlyData" };
            var actor = player.AddComponent<ActorClass>();
            actor.attributes.Add(new ActorAttribute("xp", 0));
            actor.levelXP = new List<int> { 0, 50 };
            player.AddComponent<Actor>().actorClass = actor;
            Boot(Pool("A"));
            Play(current.currentObjectives[0].category, 2);
            int rankUps = 0;
            EndLevel();
            display.OnIncompleteObjective();   // a callback past the third adds nothing
            EngineHost.Get<UnityEvent>(display, "OnRankUp").AddListener(() => rankUps++);
            // The rank is checked twice, with a second UpdateBars between. XP stays at 60, the
            // level is 2, and the rank-up event fires once.
            display.OnCheckRank();
            EngineHost.Run(2f);
            display.UpdateBars();   // shown again: nothing new earned
            display.OnCheckRank();
            Assert.Equal(60f, actor.XP.Value);
            Assert.Equal(2, actor.currLevel);
            Assert.Equal(1, rankUps);
        }

        [Fact]
        public void SkippingTheBarAnimationPaysAtOnce()
        {
            Boot(Pool("A"));
            Play(current.currentObjectives[0].category, 2);
            Popup();
            display.UpdateBars();
            // Completing the first bar's tween at once pays its 10 coins without waiting for the
            // animation.
            var skip = Make<TweenComplete>();
            skip.ob = bars[0];
            skip.CompleteTween();
            Assert.Equal(10, DBManager.GetFunds("coins"));
        }

        [Theory]
        [InlineData("OnApplicationPause")]
        [InlineData("OnApplicationQuit")]
        public void ProgressIsSavedAndRestoredAndTrackedOnTheNextStart(string message)
        {
            Boot(Pool("A"));
            var names = current.currentObjectives.Select(o => o.name).ToList();
            Play(current.currentObjectives[0].category);
            // Pause or quit saves the current names and progress to PlayerPrefs; once the system
            // is destroyed, only those saved values remain.
            EngineHost.SendApplicationMessage(message, true);
            UnityEngine.Object.Destroy(holder.gameObject);
            Boot(Pool("A"));   // next start: fresh assets, only PlayerPrefs kept
            Assert.Equal(names, current.currentObjectives.Select(o => o.name));
            Assert.Equal(1, current.currentObjectives[0].progress);
            Assert.DoesNotContain((int)current.currentObjectives[0].category, holder.remainingObjectiveTypes);   // its kind has none left
            Play(current.currentObjectives[0].category);
            Assert.Equal(2, current.currentObjectives[0].progress);
        }

        [Theory]
        [InlineData(ObjectiveType.DefeatBoss, "", false, 2, 2)]         // never past the goal
        [InlineData(ObjectiveType.DefeatBoss, "", true, 0, 0)]          // waiting: not tracked
        [InlineData(ObjectiveType.UsePowerup, "Grenade", false, 0, 1)]  // its own power-up
        [InlineData(ObjectiveType.UsePowerup, "Armor", false, 0, 0)]    // another power-up
        public void TrackerCountsActiveObjectivesUpToTheirGoal(ObjectiveType type, string powerup, bool waiting, int progress, int expected)
        {
            var o = Objective();
            o.category = type; o.powerupName = powerup; o.isWaiting = waiting; o.progress = progress; o.goal = 2;
            current = ScriptableObject.CreateInstance<CurrentObjectives>();
            current.currentObjectives.Add(o);
            var tracker = Make<ObjectivesTracker>();
            Fill(tracker, ("currentObjectives", current));
            // The tracker is started by hand for the kind, with no handler or holder.
            tracker.StartTracking(type);
            Play(type);
            Assert.Equal(expected, o.progress);
        }

        [Fact]
        public void UsedUpPoolAdvancesToTheNextPoolAndStaysThereOnTheNextStart()
        {
            Boot(Pool("A"), Pool("B"));
            var selector = holder.GetComponent<ObjectivesSelector>();
            // A kind the caller holds is skipped for this pick only; the holder keeps it.
            int held = holder.remainingObjectiveTypes[0];
            Assert.StartsWith("A", selector.SelectNewObjective(new List<ObjectiveType> { (ObjectiveType)held }).name);
            Assert.Contains(held, holder.remainingObjectiveTypes);
            // Boot took 3 objectives from pool A and the pick above took 1. These ten more use up
            // pool A, one per kind, 14 in all.
            for (int i = 4; i < 14; i++) Assert.StartsWith("A", selector.SelectNewObjective(null).name);
            var picked = selector.SelectNewObjective(null);
            // The next pick comes from pool B.
            Assert.StartsWith("B", picked.name);
            picked.progress = 1;
            // Quit saves while the B objective shows progress.
            EngineHost.SendApplicationMessage("OnApplicationQuit");
            UnityEngine.Object.Destroy(holder.gameObject);
            // On the next start pool A stays used up, so only pool B's remaining objectives come
            // back.
            Boot(Pool("A"), Pool("B"));
            var remaining = holder.remainingObjectives.SelectMany(l => l).ToList();
            Assert.Equal(13, remaining.Count);   // pool B without the one with progress
            Assert.All(remaining, o => Assert.StartsWith("B", o.name));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void CooldownShowsTheTimeLeftAndBringsTheBarBackWhenItEnds(bool ended)
        {
            // Three blank objectives; below, the first is marked waiting, as a completed one would
            // be.
            current = ScriptableObject.CreateInstance<CurrentObjectives>();
            for (int i = 0; i < 3; i++) current.currentObjectives.Add(Objective());
            Popup();
            // An ended cooldown: the stored time lies 1 s in the past.
            if (ended) PlayerPrefs.SetString("objectiveTimestamp0", DateTime.Now.AddSeconds(-1).ToBinary().ToString());
            current.currentObjectives[0].isWaiting = true;
            bars[0].ShowTimer(0, 1f);   // as the display does for a waiting objective
            // When the cooldown has ended, the bar returns, the objective stops waiting, the timer
            // hides and the key is removed. Otherwise a timestamp is stored even though the test
            // set none, and the timer shows just under an hour.
            EngineHost.Step();
            Assert.Equal(ended, bars[0].gameObject.activeSelf);
            Assert.Equal(!ended, current.currentObjectives[0].isWaiting);
            Assert.Equal(!ended, timers[0].gameObject.activeSelf);
            Assert.Equal(!ended, PlayerPrefs.HasKey("objectiveTimestamp0"));
            if (!ended) Assert.StartsWith("00:59:", timers[0].GetComponent<TextMeshProUGUI>().text);
        }
    }
}
