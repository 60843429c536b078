/*
 * Drives the mission flow through its game components and checks the results: MissionsHandler
 * saving medal requirements, counting rescues and awarding a medal; the results screen counting up
 * each result; the mission-select panel; rail movement between trigger points; the continue cost;
 * and objective cooldowns. Helpers build each component on an inactive GameObject or through Make,
 * set private fields by name with EngineHost.Set, then activate it so its startup sees those
 * fields. EngineHost.Step advances one frame and EngineHost.Run advances simulated seconds, so
 * timed sequences are checked at chosen moments. World variables and MadLevelProfile values are
 * the shared state: tests write inputs there and read results back.
 */
using System;
using System.Collections.Generic;
using com.ootii.Messages;
using DarkTonic.CoreGameKit;
using GarleLin;
using MadLevelManager;
using Probinsyano2;
using TMPro;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MissionFlowTests : EngineTest
    {
        /// <summary>
        /// Used both as the current level name and as the mission id, so values the handlers store
        /// per level are read back under this same key.
        /// </summary>
        const string Level = "Mission 1";

        /// <summary>
        /// xUnit builds a new instance for every test, so each test starts with this level current.
        /// </summary>
        public MissionFlowTests() { MadLevel.currentLevelName = Level; }

        /// <summary>
        /// Each requirement list reads as score first, then hostages: bronze needs 500 and 1,
        /// silver 1000 and 2, gold 2000 and 3. The SilverScore and GoldHostage checks and the
        /// select-panel texts read them the same way.
        /// </summary>
        static MissionData Mission()
        {
            var mission = ScriptableObject.CreateInstance<MissionData>();
            mission.id = Level;
            mission.bronzeMedalRequirements = new List<int> { 500, 1 };
            mission.silverMedalRequirements = new List<int> { 1000, 2 };
            mission.goldMedalRequirements = new List<int> { 2000, 3 };
            return mission;
        }

        /// <summary>
        /// Sets the handler's mission list before its first frame. After the step the requirements
        /// are already in the level profile, as the first test checks.
        /// </summary>
        static MissionsHandler MakeMissionsHandler()
        {
            var handler = Make<MissionsHandler>();
            EngineHost.Set(handler, "missions", new List<MissionData> { Mission() });
            EngineHost.Step();
            return handler;
        }

        /// <summary>
        /// Returns the named world variable; tests set inputs on it and read back what the
        /// components wrote.
        /// </summary>
        static InGameWorldVariable Var(string name) { return WorldVariableTracker.GetWorldVariable(name); }

        /// <summary>
        /// Stored medal tier for the level: 0 for none, then 1 bronze, 2 silver and 3 gold, as the
        /// theory cases show.
        /// </summary>
        static int Medal() { return MadLevelProfile.GetLevelInteger(Level, "MedalAchieved"); }

        [Fact]
        public void MissionsHandlerSavesRequirementsCountsRescuesAndAwardsMedal()
        {
            var handler = MakeMissionsHandler();
            Assert.Equal(1000, MadLevelProfile.GetLevelInteger(Level, "SilverScore"));
            Assert.Equal(3, MadLevelProfile.GetLevelInteger(Level, "GoldHostage"));

            // Each rescue message adds one to RescuedHostages, giving 2 here.
            MessageDispatcher.SendMessage(MessageEvents.HOSTAGE_RESCUED);
            MessageDispatcher.SendMessage(MessageEvents.HOSTAGE_RESCUED);
            // 1500 points with 2 hostages meets silver (1000 and 2) but not gold (2000 and 3), so
            // medal 2 is stored.
            Var("CurrentScore").CurrentIntValue = 1500;
            handler.CheckMissionAccomplished();

            Assert.Equal(2, Var("RescuedHostages").CurrentIntValue);
            Assert.Equal(2, Medal());
        }

        [Fact]
        public void DisabledMissionsHandlerIgnoresRescues()
        {
            // The handler is disabled after its first frame, so it no longer counts the rescue and
            // the variable stays 0.
            MakeMissionsHandler().enabled = false;
            MessageDispatcher.SendMessage(MessageEvents.HOSTAGE_RESCUED);
            Assert.Equal(0, Var("RescuedHostages").CurrentIntValue);
        }

        /// <summary>
        /// Traces: 2000 and 3 meets gold exactly, so the limits are inclusive. 1999 misses the gold
        /// score by one and falls to silver. 500 and 1 is bronze. 5000 with no hostages earns
        /// nothing, since both parts must hold. A bronze result over a stored silver keeps 2.
        /// </summary>
        [Theory]
        [InlineData(2000, 3, 0, 3)]
        [InlineData(1999, 3, 0, 2)]
        [InlineData(500, 1, 0, 1)]
        [InlineData(5000, 0, 0, 0)]
        [InlineData(500, 1, 2, 2)] // a lower medal never replaces a stored higher one
        public void MedalIsTheBestTierWhoseScoreAndHostagesAreMet(int score, int hostages, int stored, int expected)
        {
            var handler = MakeMissionsHandler();
            // Simulates a medal from an earlier play, set before the check runs.
            MadLevelProfile.SetLevelInteger(Level, "MedalAchieved", stored);
            Var("CurrentScore").CurrentIntValue = score;
            Var("RescuedHostages").CurrentIntValue = hostages;
            handler.CheckMissionAccomplished();
            Assert.Equal(expected, Medal());
        }

        // --- results screen ---

        static WorldVariableResultInt MakeCounter(string variable, out TextMeshProUGUI text, bool tweenOnStart = false, bool isTween = true)
        {
            // Built inactive so every field is set before the counter's Awake and OnEnable run on
            // activation.
            var go = new GameObject(variable);
            go.SetActive(false);
            text = go.AddComponent<TextMeshProUGUI>();
            var counter = go.AddComponent<WorldVariableResultInt>();
            EngineHost.Set(counter, "variableName", variable);
            EngineHost.Set(counter, "textMesh", text);
            EngineHost.Set(counter, "tweener", go.AddComponent<DOTweenAnimateInt>()); // 1 s count-up
            EngineHost.Set(counter, "isTween", isTween);
            // With tweening on, the text starts at half the final value: 1200 shows as 600 until
            // the count-up runs.
            EngineHost.Set(counter, "tweenStartPercent", 0.5f);
            EngineHost.Set(counter, "isTweenOnStart", tweenOnStart);
            go.SetActive(true);
            return counter;
        }

        /// <summary>
        /// Holds what the tests inspect: results in score, hostages, coins order, and medals with
        /// their labels in bronze, silver, gold order.
        /// </summary>
        class ResultsScreen
        {
            public MissionCompleteHandler handler;
            public TextMeshProUGUI[] results = new TextMeshProUGUI[3];
            public List<TextMeshProUGUI> medalTexts = new List<TextMeshProUGUI>();
            public List<GameObject> medals = new List<GameObject>();
        }

        /// <summary>The end of a mission: score, rescues and coins as the game left them, then the results screen.</summary>
        static ResultsScreen PlayAndShowResults(int score, int hostages, int coins, int bonusScore = 0, int bonusStars = 0)
        {
            // Plays the mission out through MissionsHandler first, so the profile already holds
            // the requirements and the earned medal when the results screen starts.
            var missions = MakeMissionsHandler();
            Var("CurrentScore").CurrentIntValue = score;
            Var("RescuedHostages").CurrentIntValue = hostages;
            Var("CoinsCollected").CurrentIntValue = coins;
            // A score bonus is added to the score; otherwise bonus stars are added to the coins,
            // as the bonus theory shows.
            Var("BonusFinalScore").CurrentIntValue = bonusScore;
            Var("BonusFinalStars").CurrentIntValue = bonusStars;
            missions.CheckMissionAccomplished();

            var screen = new ResultsScreen();
            var counters = new List<WorldVariableResultInt>();
            string[] variables = { "CurrentScore", "RescuedHostages", "CoinsCollected" };
            // Counters are created in the same order as the variable names, so results[i] is the
            // text of counters[i].
            for (int i = 0; i < 3; i++) counters.Add(MakeCounter(variables[i], out screen.results[i]));
            foreach (string tier in new[] { "bronze", "silver", "gold" })
            {
                var medal = new GameObject(tier);
                // Medals start hidden and at zero scale. An earned medal is expected to be active
                // at full scale once the sequence or a skip has run.
                medal.transform.localScale = Vector3.zero;
                medal.SetActive(false);
                screen.medals.Add(medal);
                var label = Make<TextMeshProUGUI>();
                // Placeholder text. The handler's startup replaces it with the tier's
                // requirements, such as Score: 1000 followed by a line reading 2 Hostages.
                label.text = "Score: " + tier;
                screen.medalTexts.Add(label);
            }
            screen.handler = Make<MissionCompleteHandler>();
            EngineHost.Set(screen.handler, "missionText", Make<TextMeshProUGUI>());
            EngineHost.Set(screen.handler, "resultTextsTweener", counters);
            EngineHost.Set(screen.handler, "resultTexts", new List<TextMeshProUGUI>(screen.results));
            EngineHost.Set(screen.handler, "medals", screen.medals);
            EngineHost.Set(screen.handler, "medalsTexts", screen.medalTexts);
            // One second between each counter's start; the 7 s runs below leave room for three
            // one-second count-ups and the gaps between them.
            screen.handler.resultsTextsShowInterval = 1f;
            // Runs the handler's startup, which fills the medal labels.
            EngineHost.Step();
            return screen;
        }

        [Fact]
        public void ResultsScreenCountsUpEachResultInTurnThenShowsMedalsAndScoreBonus()
        {
            // 1200 points, 2 hostages, 30 coins and a 100 score bonus earn silver. Before the
            // sequence starts, the score text shows its half-way start value of 600.
            var screen = PlayAndShowResults(1200, 2, 30, bonusScore: 100);
            Assert.Equal("Score: 1000\n2 Hostages", screen.medalTexts[1].text);
            Assert.Equal("600", screen.results[0].text);

            screen.handler.StartSequence();
            // Half of the score's one-second count-up has run, so the text lies strictly between
            // its start of 600 and its end.
            EngineHost.Run(0.5f);
            int midway = int.Parse(screen.results[0].text);
            Assert.InRange(midway, 601, 1199);
            Assert.Equal("1", screen.results[1].text); // waits its turn

            // After all counts the score includes the bonus, 1200 + 100 = 1300. The coins stay at
            // 30 because the score bonus was used.
            EngineHost.Run(7f);
            Assert.Equal(new[] { "1300", "2", "30" }, Array.ConvertAll(screen.results, t => t.text));
            // Bronze and silver are earned and gold is not; the silver medal ends at full scale.
            Assert.True(screen.medals[0].activeSelf && screen.medals[1].activeSelf);
            Assert.False(screen.medals[2].activeSelf);
            Assert.True(screen.medals[1].transform.localScale == Vector3.one);
        }

        /// <summary>
        /// With both bonuses set, only the score bonus applies: 1200 + 100 = 1300 and the coins
        /// stay at 30. With no score bonus, the 5 stars go to the coins, 30 + 5 = 35, and the
        /// CoinsCollected variable is updated to match.
        /// </summary>
        [Theory]
        [InlineData(100, 5, 1300, 30)]
        [InlineData(0, 5, 1200, 35)]
        public void ScoreBonusTakesPriorityOverStarBonus(int bonusScore, int bonusStars, int score, int coins)
        {
            var screen = PlayAndShowResults(1200, 2, 30, bonusScore, bonusStars);
            screen.handler.StartSequence();
            EngineHost.Run(7f);
            Assert.Equal(score.ToString(), screen.results[0].text);
            Assert.Equal(coins.ToString(), screen.results[2].text);
            Assert.Equal(coins, Var("CoinsCollected").CurrentIntValue);
        }

        /// <summary>
        /// The 4 hostages start by showing 2. With a score of 1200 the hostage count is still
        /// waiting at 0.5 s. With a score of 0 the score has nothing to count, so the hostage count
        /// has already begun.
        /// </summary>
        [Theory]
        [InlineData(1200, false)]
        [InlineData(0, true)]
        public void ZeroResultDoesNotDelayTheNextCount(int score, bool hostagesCounting)
        {
            var screen = PlayAndShowResults(score, 4, 30);
            screen.handler.StartSequence();
            EngineHost.Run(0.5f);
            Assert.Equal(hostagesCounting, screen.results[1].text != "2");
        }

        [Fact]
        public void SkippingResultsShowsFinalValuesAndEarnedMedalsAtOnce()
        {
            // Skips 0.2 s into the sequence. With no score bonus the 5 stars go to the coins, 30 +
            // 5 = 35, and every text jumps to its final value.
            var screen = PlayAndShowResults(1200, 2, 30, bonusStars: 5);
            screen.handler.StartSequence();
            EngineHost.Run(0.2f);
            screen.handler.StopSequence();
            screen.handler.StopSequence();   // the bonus is applied once
            Assert.Equal(new[] { "1200", "2", "35" }, Array.ConvertAll(screen.results, t => t.text));

            // The earned medals appear at full scale one frame after the skip; silver is earned
            // and gold is not.
            EngineHost.Step();
            Assert.True(screen.medals[1].activeSelf);
            Assert.True(screen.medals[1].transform.localScale == Vector3.one);
            Assert.False(screen.medals[2].activeSelf);
        }

        /// <summary>
        /// Without tweening the text shows the final 1200 at once; with tweening it starts at half,
        /// 1200 × 0.5 = 600.
        /// </summary>
        [Theory]
        [InlineData(false, "1200")]
        [InlineData(true, "600")]
        public void ResultTextStartsAtFinalValueOrItsTweenStartFraction(bool isTween, string expected)
        {
            Var("CurrentScore").CurrentIntValue = 1200;
            MakeCounter("CurrentScore", out var text, isTween: isTween);
            Assert.Equal(expected, text.text);
        }

        /// <summary>
        /// The counter starts its count-up on the first frame. The two Tween calls made while it
        /// runs still end at 1200, and the completion callback is raised only once in total.
        /// </summary>
        [Fact]
        public void ResultTweenOnStartCompletesOnceEvenWhenRestarted()
        {
            Var("CurrentScore").CurrentIntValue = 1200;
            var counter = MakeCounter("CurrentScore", out var text, tweenOnStart: true);
            int completed = 0;
            UnityEngine.Events.UnityAction done = () => completed++;
            EngineHost.Step();
            counter.Tween(done);
            counter.Tween(done);
            EngineHost.Run(1.5f);
            Assert.Equal("1200", text.text);
            Assert.Equal(1, completed);
        }

        /// <summary>
        /// The tweener gives no value on the frame of the call. Half way through its one second,
        /// the value lies strictly between 0 and 10. After 1.1 s the last value is 10 and
        /// completion has fired once.
        /// </summary>
        [Fact]
        public void AnimateIntCountsOverItsDurationFromTheNextFrame()
        {
            var animate = Make<DOTweenAnimateInt>();
            var values = new List<int>();
            int completed = 0;
            animate.onUpdate.AddListener(values.Add);
            animate.onComplete.AddListener(() => completed++);

            animate.DoPlay(0, 10);
            Assert.Empty(values);
            EngineHost.Run(0.5f);
            Assert.InRange(values[values.Count - 1], 1, 9);
            Assert.Equal(0, completed);

            EngineHost.Run(0.6f);
            Assert.Equal(10, values[values.Count - 1]);
            Assert.Equal(1, completed);
        }

        // --- mission select ---

        class SelectPanel
        {
            public MissionSelectHandler handler;
            public List<GameObject> medals = new List<GameObject>(), empty = new List<GameObject>();
            public List<TextMeshProUGUI> texts = new List<TextMeshProUGUI>();
            /// <summary>
            /// New GameObjects start active, so the tests can see whether the handler hides or
            /// shows the tutorial objects and the stamp.
            /// </summary>
            public GameObject tutorial = new GameObject("Tutorial objects"), stamp = new GameObject("Stamp");
        }

        /// <summary>
        /// Three slots in bronze, silver, gold order. No frame is stepped; each test drives the
        /// panel through UpdateText alone.
        /// </summary>
        static SelectPanel MakeSelectPanel()
        {
            var panel = new SelectPanel();
            for (int i = 0; i < 3; i++)
            {
                panel.medals.Add(new GameObject("Medal"));
                panel.empty.Add(new GameObject("Empty medal"));
                panel.texts.Add(Make<TextMeshProUGUI>());
            }
            panel.handler = Make<MissionSelectHandler>();
            EngineHost.Set(panel.handler, "missions", new List<MissionData> { Mission() });
            EngineHost.Set(panel.handler, "medals", panel.medals);
            EngineHost.Set(panel.handler, "emptyMedals", panel.empty);
            EngineHost.Set(panel.handler, "medalsTexts", panel.texts);
            EngineHost.Set(panel.handler, "tutorialObjects", panel.tutorial);
            EngineHost.Set(panel.handler, "turorialStamp", panel.stamp);
            return panel;
        }

        [Fact]
        public void MissionSelectShowsRequirementsAndEarnedMedals()
        {
            // With a stored silver medal, the first two medal objects are expected to be on.
            MadLevelProfile.SetLevelInteger(Level, "MedalAchieved", 2);
            var panel = MakeSelectPanel();
            panel.handler.UpdateText(Level);

            // The score sits in a colour tag, then comes the hostage count, which is singular only
            // for 1.
            Assert.Equal("<#D44A32FF>500</color> Score\n1 Hostage", panel.texts[0].text);
            Assert.Equal("<#D44A32FF>1000</color> Score\n2 Hostages", panel.texts[1].text);
            Assert.Equal("<#D44A32FF>2000</color> Score\n3 Hostages", panel.texts[2].text);
            Assert.Equal(new[] { true, true, false }, panel.medals.ConvertAll(m => m.activeSelf));
            // The empty medal frames stay active for every tier, earned or not.
            Assert.True(panel.empty.TrueForAll(m => m.activeSelf));
            Assert.False(panel.tutorial.activeSelf);
            Assert.False(panel.stamp.activeSelf);
            // Changes the handler's own bronze hostage count to 0 and calls again: the text
            // follows the list, and 0 takes the plural.
            EngineHost.Get<List<MissionData>>(panel.handler, "missions")[0].bronzeMedalRequirements[1] = 0;
            panel.handler.UpdateText(Level);
            Assert.Equal("<#D44A32FF>500</color> Score\n0 Hostages", panel.texts[0].text);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TutorialSelectionHidesMedalsAndStampsWhenCompleted(bool completed)
        {
            // The tutorial shows its own objects and hides the first slot's text, frame and medal.
            // It shows the stamp only once the tutorial is completed.
            MadLevelProfile.SetCompleted("Tutorial", completed);
            var panel = MakeSelectPanel();
            panel.handler.UpdateText("Tutorial");
            Assert.True(panel.tutorial.activeSelf);
            Assert.False(panel.texts[0].gameObject.activeSelf || panel.empty[0].activeSelf || panel.medals[0].activeSelf);
            Assert.Equal(completed, panel.stamp.activeSelf);
        }

        [Fact]
        public void UpdatedPanelKeepsItsContentOnMissionSelection()
        {
            var panel = MakeSelectPanel();
            // With isUpdated set, UpdateText leaves the texts as they were.
            EngineHost.Set(panel.handler, "isUpdated", true);
            panel.texts[0].text = "before";
            panel.handler.UpdateText(Level);
            Assert.Equal("before", panel.texts[0].text);
        }

        // --- rail movement ---

        const int LoaderLayer = 8;

        static PlayerMover MakePlayer(bool loaderLayer = true)
        {
            // Layer 8 gets the loader name. The player's Loader child sits on that layer unless
            // the test asks for layer 0, and the layer theory shows that points react only to this
            // layer.
            LayerMask.SetLayerName(LoaderLayer, "PlayerTriggerLoader");
            var mover = Make<PlayerMover>("Player");
            // At speed 5 units per second, 10 units take 2 s.
            EngineHost.Set(mover, "speed", 5f);
            var loader = new GameObject("Loader") { layer = loaderLayer ? LoaderLayer : 0 };
            loader.transform.SetParent(mover.transform, false);
            loader.AddComponent<SphereCollider>();
            EngineHost.Step();
            return mover;
        }

        /// <summary>A sector's trigger point coming on, with a tall trigger box.</summary>
        static SectorTriggerPoint MakePoint(TriggerPointType type, Vector3 position, Transform endPoint = null)
        {
            // Built inactive so the type and end point are set before activation, when any point
            // other than an end point announces itself with NEW_TRIGGER_POINT. The 10-unit box
            // reaches 5 units up and down, so a point at height 2 still contains a player at
            // height 0.
            var go = new GameObject(type.ToString());
            go.SetActive(false);
            go.transform.position = position;
            var box = go.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(1f, 10f, 1f);
            var point = go.AddComponent<SectorTriggerPoint>();
            EngineHost.Set(point, "type", type);
            EngineHost.Set(point, "endPoint", endPoint);
            go.SetActive(true);
            return point;
        }

        /// <summary>
        /// Records, in order, each arrival and sector-finished message that the player causes.
        /// </summary>
        static List<string> Listen()
        {
            var heard = new List<string>();
            foreach (string type in new[] { MessageEvents.PLAYER_ARRIVED_STOP, MessageEvents.PLAYER_ARRIVED_RUN, MessageEvents.SECTOR_FINISHED })
                MessageDispatcher.AddListener(type, m => heard.Add(m.Type));
            return heard;
        }

        [Fact]
        public void PlayerMovesToTheAnnouncedStopPointAtItsHeightAndSignalsArrival()
        {
            var mover = MakePlayer();
            mover.enabled = false;
            mover.enabled = true;   // still hears the points
            var heard = Listen();
            int ended = 0;
            mover.OnMovementEnded.AddListener(() => ended++);
            // The point announces itself on activation, so the player knows it before
            // MoveToNextStopPoint is called.
            MakePoint(TriggerPointType.StopPoint, new Vector3(10f, 2f, 4f));

            mover.MoveToNextStopPoint();
            EngineHost.Run(1f);
            Assert.Equal(5f, mover.transform.position.x, 1); // timed by the X distance alone: 10 units at speed 5
            EngineHost.Run(1.05f);
            // After 2.05 s the player stands at the point's X and Z but keeps its own height of 0,
            // not the point's 2.
            Assert.True(mover.transform.position == new Vector3(10f, 0f, 4f));
            Assert.Empty(heard); // arrival is signalled 0.1 s later
            EngineHost.Run(0.1f);
            Assert.Equal(new[] { MessageEvents.PLAYER_ARRIVED_STOP }, heard);
            // OnMovementEnded fires once, together with the arrival.
            Assert.Equal(1, ended);
        }

        [Fact]
        public void RunPointSendsPlayerOnToTheEndPointWhichFinishesTheSector()
        {
            var mover = MakePlayer();
            var heard = Listen();
            int ended = 0;
            mover.OnMovementEnded.AddListener(() => ended++);
            var end = new GameObject("End").transform;
            end.position = new Vector3(30f, 2f, 0f);
            // A run point 10 units ahead, with an end point 20 units further on.
            MakePoint(TriggerPointType.RunPoint, new Vector3(10f, 0f, 0f), end);

            mover.MoveToNextStopPoint();
            // 10 units at speed 5 take 2 s, plus the 0.1 s signal delay. A run point sends
            // PLAYER_ARRIVED_RUN and does not raise OnMovementEnded.
            EngineHost.Run(2.5f);
            Assert.Equal(new[] { MessageEvents.PLAYER_ARRIVED_RUN }, heard);
            Assert.Equal(0, ended);

            mover.MoveToEndPoint();
            // Going from x 10 to x 30 at speed 5 takes 4 s, plus 0.1 s. The player ends at height
            // 0 and SECTOR_FINISHED follows; only now does OnMovementEnded fire.
            EngineHost.Run(4.1f);
            Assert.True(mover.transform.position == new Vector3(30f, 0f, 0f));
            Assert.Equal(new[] { MessageEvents.PLAYER_ARRIVED_RUN, MessageEvents.SECTOR_FINISHED }, heard);
            Assert.Equal(1, ended);
        }

        [Theory]
        [InlineData(true, TriggerPointType.RunPoint)]
        [InlineData(false, TriggerPointType.StopPoint)]
        public void TriggerPointOnlyHeedsThePlayersLoaderLayer(bool loaderLayer, TriggerPointType expected)
        {
            // The point sits at the player's start position. After a frame the player takes the
            // RunPoint type only if its Loader is on the loader layer; otherwise it stays
            // StopPoint.
            var mover = MakePlayer(loaderLayer);
            MakePoint(TriggerPointType.RunPoint, Vector3.zero, new GameObject("End").transform);
            EngineHost.Step();
            Assert.Equal(expected, mover.currentPointType);
        }

        [Theory]
        [InlineData(TriggerPointType.StopPoint, 1)]
        [InlineData(TriggerPointType.EndPoint, 0)]
        public void TriggerPointsExceptEndPointsAnnounceThemselves(TriggerPointType type, int announced)
        {
            // A stop point announces itself once on activation; an end point stays silent.
            var heard = new List<object>();
            MessageDispatcher.AddListener(MessageEvents.NEW_TRIGGER_POINT, m => heard.Add(m.Data));
            MakePoint(type, new Vector3(3f, 0f, 0f));
            Assert.Equal(announced, heard.Count);
        }

        [Fact]
        public void StopMovementHaltsThePlayerWithoutArrival()
        {
            var mover = MakePlayer();
            var heard = Listen();
            MakePoint(TriggerPointType.StopPoint, new Vector3(10f, 0f, 0f));
            mover.MoveToNextStopPoint();
            EngineHost.Run(1f);
            // The player is stopped at x 5 after 1 s. Two more seconds leave it there, and no
            // arrival is sent.
            mover.StopMovement();
            EngineHost.Run(2f);
            Assert.Equal(5f, mover.transform.position.x, 1);
            Assert.Empty(heard);
        }

        // --- continue ---

        [Fact]
        public void ContinueManagerIsTheSceneInstanceAndEachContinueRaisesTheGemCost()
        {
            // The GameObject stays inactive until the config is set, so the manager's startup sees
            // it.
            var config = ScriptableObject.CreateInstance<ContinueConfig>();
            config.initialGemCost = 10;
            config.gemIncrement = 5;
            config.isIncremental = true;
            var go = new GameObject("Continue");
            go.SetActive(false);
            var manager = go.AddComponent<ContinueManager>();
            EngineHost.Set(manager, "config", config);
            go.SetActive(true);

            // The manager becomes Instance. The cost starts at 10 and each of the two continues
            // adds 5, so 10 + 5 + 5 = 20.
            Assert.Same(manager, ContinueManager.Instance);
            Assert.Equal(10, ContinueManager.Instance.GemCost);
            ContinueManager.Instance.Continue();
            ContinueManager.Instance.Continue();
            Assert.Equal(20, ContinueManager.Instance.GemCost);
        }

        // --- objective cooldowns ---

        [Theory]
        [InlineData(null, true)]
        [InlineData(2.0, false)]
        [InlineData(-0.1, true)]
        public void ObjectiveTimerIsFinishedWhenNoCooldownIsLeft(double? hoursLeft, bool finished)
        {
            // The timestamp is the cooldown's end time, stored as a DateTime.ToBinary string. No
            // key counts as finished. An end 2 hours ahead is still running and the key stays. An
            // end 0.1 hour in the past is finished and the key is removed.
            if (hoursLeft.HasValue)
                PlayerPrefs.SetString("objectiveTimestamp1", UnbiasedTime.Instance.Now().AddHours(hoursLeft.Value).ToBinary().ToString());
            var checker = Make<ObjectivesTimeChecker>();
            Assert.Equal(finished, checker.IsObjectiveTimerFinished(1));
            Assert.Equal(!finished, PlayerPrefs.HasKey("objectiveTimestamp1"));
        }
    }
}
