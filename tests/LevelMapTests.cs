/*
 * Tests for the level-map state actions. Each test builds a three-level configuration with one
 * icon per level, sets profile, coin or world-variable state, then calls an action's OnEnter
 * directly. It then checks the event the action sent, the variable it filled, or its effect on
 * funds, profile and the blocker's animator. Run and Icon are the two ways a result is read back:
 * the one event name recorded on the action's Fsm, or the value written into a shared
 * FsmGameObject. Blocker builds a priced LevelBlocker with an Animator, and Triggers reads which
 * of its three bool parameters ended up set.
 */
using System.Linq;
using com.ootii.Messages;
using DarkTonic.CoreGameKit;
using GarleLin;
using HutongGames.PlayMaker;
using MadLevelManager;
using NodeCanvas.Framework;
using SIS;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class LevelMapTests : EngineTest
    {
        /// <summary>
        /// Level names in configuration order; the constructor adds them in this order, and the
        /// last-icon test depends on it.
        /// </summary>
        static readonly string[] Levels = { "L1", "L2", "L3" };

        // The map: levels L1..L3 configured, one icon per level on the layout.
        public LevelMapTests()
        {
            // xUnit creates a new instance for each test, so each test starts from a fresh
            // configuration holding L1, L2 and L3 in that order.
            var config = new MadLevelConfiguration();
            foreach (string l in Levels) config.levels.Add(new MadLevelConfiguration.Level(l));
            MadLevelConfiguration.active = config;
            var layout = Make<MadLayout>();
            foreach (string l in Levels)
            {
                // Each icon's GameObject is named after its level, and the icon tests compare the
                // returned object's name, so the name and levelName must stay equal.
                var icon = Make<MadLevelIcon>(l);
                icon.levelName = l;
                icon.transform.SetParent(layout.transform);
            }
        }

        /// <summary>
        /// Shared events passed as the pass and fail targets; Run returns only their names, so the
        /// tests assert the strings "pass" and "fail".
        /// </summary>
        static readonly FsmEvent Pass = new FsmEvent("pass"), Fail = new FsmEvent("fail");

        // Runs the action as its state would; the name of the one event sent, or null.
        static string Run(FsmStateAction action)
        {
            // SingleOrDefault throws if more than one event was sent, so every test that uses Run
            // also checks that at most one event went out; no event yields null.
            action.OnEnter();
            return action.Fsm.EventsSent.SingleOrDefault()?.Name;
        }

        /// <summary>
        /// Runs the action and returns what it wrote into the FsmGameObject given as its output. A
        /// test reuses one FsmGameObject across calls, so each assertion reads the latest OnEnter's
        /// value.
        /// </summary>
        static GameObject Icon(FsmStateAction action, FsmGameObject icon) { action.OnEnter(); return icon.Value; }

        static LevelBlocker Blocker(string level, int price = 100)
        {
            // The Animator is attached and assigned before the config so that Triggers can later
            // read the bool parameters the blocker sets on it.
            var blocker = Make<LevelBlocker>();
            EngineHost.Set(blocker, "animator", blocker.gameObject.AddComponent<Animator>());
            // The default price of 100 is what the purchase theory tests against: 99 coins fail
            // and 100 pass.
            blocker.config = new LevelBlockerConfig { levelName = level, price = price };
            return blocker;
        }

        static string[] Triggers(LevelBlocker b)
        {
            var a = b.GetComponent<Animator>();
            // Returns the names whose animator bool is true, in the fixed order Blocked, Active,
            // Unblocked; an empty array means no state was set.
            return new[] { "Blocked", "Active", "Unblocked" }.Where(a.GetBool).ToArray();
        }

        [Fact]
        public void HasFreshLevelPassesWhileALevelIsMarkedAndFailsOnceCleared()
        {
            // Both fresh-level properties go through the same sequence: unset fails, a level name
            // passes, and setting it back to an empty string fails again.
            foreach (string key in new[] { MadLayout.FreshUnlockedLevelProperty, MadLayout.FreshCompletedLevelProperty })
            {
                FsmStateAction Has() => key == MadLayout.FreshUnlockedLevelProperty
                    ? new HasFreshUnlockedLevel { pass = Pass, fail = Fail } : new HasFreshCompletedLevel { pass = Pass, fail = Fail };
                Assert.Equal("fail", Run(Has()));
                MadLevelProfile.SetProfileString(key, "L2");
                Assert.Equal("pass", Run(Has()));
                MadLevelProfile.SetProfileString(key, "");
                Assert.Equal("fail", Run(Has()));
            }
        }

        [Fact]
        public void FreshIconsAreTheIconsOfTheMarkedLevels()
        {
            // The two marks name different levels, so each action is shown to read its own
            // property and not the other's.
            MadLevelProfile.SetProfileString(MadLayout.FreshUnlockedLevelProperty, "L3");
            MadLevelProfile.SetProfileString(MadLayout.FreshCompletedLevelProperty, "L2");
            var icon = new FsmGameObject();
            Assert.Equal("L3", Icon(new GetFreshUnlockedIcon { icon = icon }, icon).name);
            Assert.Equal("L2", Icon(new GetFreshCompletedIcon { icon = icon }, icon).name);
        }

        [Fact]
        public void LastIconsFollowTheConfigurationOrderNotTheOrderOfProgress()
        {
            // Progress is set out of configuration order: L3 is unlocked after L1, and L2 is
            // completed before L1. The expected answers, L3 and L2, are the latest in
            // configuration order, not the last set.
            MadLevelProfile.SetLocked("L3", false);
            MadLevelProfile.SetLocked("L1", false);
            MadLevelProfile.SetCompleted("L2", true);
            MadLevelProfile.SetCompleted("L1", true);
            var icon = new FsmGameObject();
            Assert.Equal("L3", Icon(new GetLastUnlockedIcon { icon = icon }, icon).name);
            Assert.Equal("L2", Icon(new GetLastCompletedIcon { icon = icon }, icon).name);
        }

        [Theory]
        [InlineData(99, "fail")]
        [InlineData(100, "pass")]
        public void LevelIsPurchasableOnlyWithEnoughCoins(int coins, string sent)
        {
            DBManager.SetFunds("coins", coins);
            Assert.Equal(sent, Run(new CanPurchaseLevel { blocker = new FsmGameObject { Value = Blocker("L2").gameObject }, passEvent = Pass, failEvent = Fail }));
        }

        [Theory]
        [InlineData("L3", "L2", "pass")]
        [InlineData("L3", "L1", "fail")] // only the level just before counts
        [InlineData("L1", null, "pass")] // the first level waits for none
        public void LevelUnlocksOnceThePreviousLevelIsCompleted(string level, string completed, string sent)
        {
            // A null completed level sets no progress, which covers the first level unlocking with
            // nothing completed.
            if (completed != null) MadLevelProfile.SetCompleted(completed, true);
            Assert.Equal(sent, Run(new CanUnlockLevel { blocker = new FsmGameObject { Value = Blocker(level).gameObject }, passEvent = Pass, failEvent = Fail }));
        }

        [Fact]
        public void BlockerActionsReadItsConfigIntoTheirVariables()
        {
            // One L3 blocker priced at 250 feeds all four actions. The unlock text names L2
            // because it is the level configured just before L3.
            var go = new FsmGameObject { Value = Blocker("L3", 250).gameObject };
            FsmString text = new FsmString(), name = new FsmString();
            var price = new FsmInt();
            // Both text actions write into the same FsmString, so each assertion checks the action
            // that ran just before it.
            new SetPurchaseLevelText { blocker = go, messageText = text }.OnEnter();
            Assert.Equal("Unlock L3 for 250 coins?", text.Value);
            new SetUnlockLevelText { blocker = go, messageText = text }.OnEnter();
            Assert.Equal("Complete L2 to unlock L3.", text.Value);
            new GetLevelBlockerPrice { blocker = go, price = price }.OnEnter();
            new GetLevelBlockerLevelName { blocker = go, levelName = name }.OnEnter();
            Assert.Equal((250, "L3"), (price.Value, name.Value));
        }

        [Fact]
        public void UnblockingPaysOnceAndUnlocksTheLevel()
        {
            DBManager.SetFunds("coins", 150);
            var b = Blocker("L2");
            // The Unblocked change runs twice on the same blocker, but the price is taken only
            // once (150 to 50), the level is unlocked, and only the Unblocked trigger is set.
            for (int i = 0; i < 2; i++)
                new ChangeBlockerState { blocker = new FsmGameObject { Value = b.gameObject }, state = new FsmString { Value = "Unblocked" } }.OnEnter();
            Assert.Equal(50, DBManager.GetFunds("coins"));
            Assert.False(MadLevelProfile.IsLocked("L2"));
            Assert.Equal(new[] { "Unblocked" }, Triggers(b));
        }

        [Theory]
        [InlineData("Blocked", "Blocked")]
        [InlineData("Active", "Active")]
        [InlineData("unblocked", null)] // names are case-sensitive
        public void ChangeBlockerStateSetsOnlyTheNamedTrigger(string state, string trigger)
        {
            // Funds start at 150 so the test can show that states other than a matching
            // "Unblocked" charge nothing. The action reports Finished even when the name matches
            // no trigger.
            DBManager.SetFunds("coins", 150);
            var b = Blocker("L2");
            var action = new ChangeBlockerState { blocker = new FsmGameObject { Value = b.gameObject }, state = new FsmString { Value = state } };
            action.OnEnter();
            Assert.Equal(trigger == null ? new string[0] : new[] { trigger }, Triggers(b));
            Assert.Equal(150, DBManager.GetFunds("coins"));
            Assert.True(action.Finished);
        }

        [Fact]
        public void MessageActionSendsItsMessageAtOnce()
        {
            int got = 0;
            // The count is read right after OnEnter returns, so the message must be delivered
            // during that call.
            MessageDispatcher.AddListener("MAP_OPENED", m => got++);
            new GenericMessageDispatcherAction { message = new FsmString { Value = "MAP_OPENED" } }.OnEnter();
            Assert.Equal(1, got);
        }

        [Fact]
        public void SimulatedClickRunsTheListenersOfANonInteractableButton()
        {
            var button = Make<Button>();
            // The button is disabled to show that the simulated click still invokes the onClick
            // listeners.
            button.interactable = false;
            int clicks = 0;
            button.onClick.AddListener(() => clicks++);
            new SimulateButtonClick { button = new FsmGameObject { Value = button.gameObject } }.OnEnter();
            Assert.Equal(1, clicks);
        }

        [Theory]
        [InlineData(2, "loaded")]
        [InlineData(3, null)]
        public void SceneCountSendsItsEventOnlyOnAMatch(int target, string sent)
        {
            // With Map loaded additively, the action matches a target of 2 and sends "loaded".
            // Target 3 matches nothing and sends no event, so Run returns null.
            SceneManager.LoadScene("Map", LoadSceneMode.Additive);
            Assert.Equal(sent, Run(new IsSceneCount { targetSceneCount = target, loadedEvent = new FsmEvent("loaded") }));
        }

        [Fact]
        public void ScoreListenerStoresTheScoreTheDispatcherTaskSubmits()
        {
            // 900 current score plus 100 bonus gives the 1000 the listener is expected to store.
            WorldVariableTracker.GetWorldVariable("CurrentScore").CurrentIntValue = 900;
            WorldVariableTracker.GetWorldVariable("BonusFinalScore").CurrentIntValue = 100;
            var listen = new LeaderboardScoreListenAction { score = new FsmInt() };
            listen.OnEnter();
            // The listener waits after OnEnter. It finishes only when the dispatcher task runs
            // with the Blackboard and submits the summed score.
            Assert.False(listen.Finished);
            var bb = Make<Blackboard>();
            new LeaderboardScoreDispatcherTask().ExecuteAction(bb, bb);
            Assert.Equal(1000, listen.score.Value);
            Assert.True(listen.Finished);
        }
    }
}
