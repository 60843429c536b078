/*
 * Tests for menu and UI components: the rating-prompt countdown, a notification shown on focus
 * loss, a one-second timer, level-map demo buttons, dialogue layout and speaker emphasis, and
 * several small UI parts. Each test builds components with Make or plain GameObjects and sets
 * named members through EngineHost.Set. Then it advances the engine with Step, where the behaviour
 * happens at start-up, or with Run for elapsed time, before asserting. The constructor clears two
 * static values so that a notification flag or a cached rect from one test does not reach the
 * next. Helpers such as Rating, MakeTimer, Configure, MakeToggle and Formatted share the setup
 * between tests.
 */
using System.Collections.Generic;
using System.Linq;
using Com.LuisPedroFonseca.ProCamera2D;
using DarkTonic.CoreGameKit;
using DoozyUI;
using Gacha;
using GarleLin;
using MadLevelManager;
using Probinsyano2;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class MenuTests : EngineTest
    {
        public MenuTests()
        {
            // Static game state that outlives a scene.
            NotificationShown.isShown = false;
            // Clearing the static cache keeps a rect saved by one test from reaching a loader in
            // another.
            RectTransformCache.cache = null;
        }

        // --- rating prompt ---

        static RateConfig Rating()
        {
            var config = ScriptableObject.CreateInstance<RateConfig>();
            // The first and succeeding thresholds differ (3 and 5), so each test can tell which
            // one was applied.
            config.firstEventsUntilPrompt = 3;
            config.succeedingEventsUntilPrompt = 5;
            return config;
        }

        static RateEventLogger MakeLogger()
        {
            var logger = Make<RateEventLogger>();
            // Every logger gets its own config with the 3 and 5 thresholds.
            EngineHost.Set(logger, "rateConfig", Rating());
            return logger;
        }

        [Theory]
        [InlineData(false, 3)]
        [InlineData(true, 5)]
        public void PromptThresholdAtStartDependsOnFirstPromptShown(bool firstShown, int expected)
        {
            // Once a logger records that the first prompt was shown, the updater picks the
            // succeeding threshold 5 at start-up instead of the first one, 3.
            if (firstShown) MakeLogger().SaveFirstRateShown();
            var updater = Make<EventsUntilPromptUpdater>();
            EngineHost.Set(updater, "rateConfig", Rating());
            EngineHost.Step();
            Assert.Equal(expected, UniRate.Instance.eventsUntilPrompt);
        }

        [Fact]
        public void LoggedEventsReachThePromptAndResetRestartsTheCountdown()
        {
            var logger = MakeLogger();
            // With the threshold at 3, the third logged event shows the first prompt.
            UniRate.Instance.eventsUntilPrompt = 3;
            for (int i = 0; i < 3; i++) logger.LogEvent();
            Assert.Equal(1, UniRate.Instance.promptShownCount);

            // After the reset, updating the threshold applies the succeeding value 5, because the
            // first prompt has been shown. Four more events leave the count at 1, and the fifth
            // raises it to 2.
            logger.ResetEventCount();
            logger.UpdateEventsUntilPromptValue();
            for (int i = 0; i < 4; i++) logger.LogEvent();
            Assert.Equal(1, UniRate.Instance.promptShownCount);
            logger.LogEvent();
            Assert.Equal(2, UniRate.Instance.promptShownCount);
        }

        // --- notification on focus loss ---

        [Theory]
        [InlineData(false, false, true)]
        [InlineData(true, false, false)]
        [InlineData(false, true, false)]
        public void LosingFocusShowsTheNotificationUnlessOneIsShown(bool alreadyShown, bool hasFocus, bool expectShown)
        {
            var panel = new GameObject("Notification");
            var notif = panel.AddComponent<NotificationShowHide>();
            // The panel starts inactive, so activeSelf afterwards tells whether the notification
            // was shown.
            panel.SetActive(false);
            Make<AndroidFocusHandler>().notif = notif;
            // Setting the static shown flag to true stands for a notification that is already
            // showing.
            Make<NotificationShownSetter>().SetNotificationShown(alreadyShown);

            // Only losing focus (false) with no notification already shown activates the panel.
            // Keeping focus, or a notification already shown, leaves it hidden.
            EngineHost.SendApplicationMessage("OnApplicationFocus", hasFocus);
            Assert.Equal(expectShown, panel.activeSelf);
        }

        // --- timer demo ---

        static TimerDemo MakeTimer(List<float> percents, List<int> timeouts)
        {
            var timer = Make<TimerDemo>();
            // A target of 3 seconds makes progress advance in thirds.
            EngineHost.Set(timer, "targetTime", 3);
            timer.OnPercentChanged.AddListener(percents.Add);
            timer.OnTimeout.AddListener(() => timeouts.Add(1));
            return timer;
        }

        [Fact]
        public void TimerReportsProgressEachSecondAndStopsAtTimeout()
        {
            var percents = new List<float>();
            var timeouts = new List<int>();
            MakeTimer(percents, timeouts);
            // Five seconds in 0.25 s steps: 1/3, 2/3 and 1 are reported at seconds 1, 2 and 3 and
            // the timeout fires once. The last two seconds add nothing, so the timer stops at
            // timeout.
            EngineHost.Run(5f, 0.25f);
            Assert.Equal(new[] { 1f / 3f, 2f / 3f, 1f }, percents);
            Assert.Single(timeouts);
        }

        [Fact]
        public void PausedTimerHoldsProgressAndTimeout()
        {
            var percents = new List<float>();
            var timeouts = new List<int>();
            var timer = MakeTimer(percents, timeouts);
            // After 1.5 s one report (1/3) has happened. The five paused seconds add no report and
            // no timeout.
            EngineHost.Run(1.5f, 0.25f);
            timer.Pause();
            EngineHost.Run(5f, 0.25f);
            Assert.Single(percents);
            Assert.Empty(timeouts);

            timer.UnPause();
            // 1.5 more seconds bring running time to 3 s, adding the 2/3 and 1 reports and the
            // single timeout.
            EngineHost.Run(1.5f, 0.25f);
            Assert.Equal(3, percents.Count);
            Assert.Single(timeouts);
        }

        // --- level map demos ---

        static void Configure(params string[] levels)
        {
            var config = new MadLevelConfiguration();
            // Every level goes into the group "World", which is the group name the profile demo is
            // given.
            foreach (string level in levels) config.levels.Add(new MadLevelConfiguration.Level(level, "World"));
            MadLevelConfiguration.active = config;
        }

        [Fact]
        public void MapDemoMarksLevelsFreshAndResetClearsTheMarks()
        {
            Configure("L1", "L2", "L3");
            var demo = Make<MapDemo>();
            EngineHost.Set(demo, "levelName", "L2");
            EngineHost.Set(demo, "stars", 2);

            // SetUnlocked on L2 both unlocks it and records it as the fresh unlocked level.
            demo.SetUnlocked();
            Assert.Equal("L2", MadTools.GetLastUnlockedLevel().name);
            Assert.Equal("L2", MadLevelProfile.GetProfileString(MadLayout.FreshUnlockedLevelProperty));

            demo.SetCompleted();
            Assert.True(MadLevelProfile.IsCompleted("L2"));
            Assert.Equal("L2", MadLevelProfile.GetProfileString(MadLayout.FreshCompletedLevelProperty));
            // Two stars set star_1 and star_2 to 1 and leave star_3 at 0.
            Assert.Equal(new[] { 1, 1, 0 }, new[] { 1, 2, 3 }.Select(i => MadLevelProfile.GetLevelInteger("L2", "star_" + i)));

            // Reset clears both fresh marks to empty strings.
            demo.Reset();
            Assert.Equal("", MadLevelProfile.GetProfileString(MadLayout.FreshUnlockedLevelProperty));
            Assert.Equal("", MadLevelProfile.GetProfileString(MadLayout.FreshCompletedLevelProperty));

            // Locking L2 again leaves no unlocked level at all, since no other level was unlocked.
            demo.SetLocked();
            Assert.Null(MadTools.GetLastUnlockedLevel());
        }

        [Fact]
        public void ProfileDemoCompletesTheLevelsBeforeItsIndex()
        {
            Configure("L1", "L2", "L3");
            var demo = Make<MadLevelProfileDemo>();
            EngineHost.Set(demo, "groupName", "World");
            // Index 2 in "World" is L3. The levels before it, L1 and L2, get completed, so L2 is
            // both the last completed and the last unlocked, and L3 stays locked.
            EngineHost.Set(demo, "levelIndex", 2);
            demo.SetCompletedUpTo();
            Assert.Equal("L2", MadTools.GetLastCompletedLevel().name);
            Assert.Equal("L2", MadTools.GetLastUnlockedLevel().name);
        }

        // --- dialogue ---

        [Theory]
        [InlineData(true, 92f)]
        [InlineData(false, 100f)]
        public void DialogueContainerGrowsToTheTextWhenAdjusting(bool adjust, float height)
        {
            // Font size 36 and padding 20. When adjusting, the two-line text makes the container
            // 92 tall. Without adjusting, it keeps the 100 height Unity gives a new RectTransform.
            var text = Make<TextMeshProUGUI>();
            text.fontSize = 36f;
            var container = new GameObject("Container").AddComponent<RectTransform>();
            var dialogue = Make<DialogueDisplayHandler>();
            EngineHost.Set(dialogue, "dialogueText", text);
            EngineHost.Set(dialogue, "adjust", adjust);
            EngineHost.Set(dialogue, "textContainer", container);
            EngineHost.Set(dialogue, "padding", 20f);

            dialogue.UpdateDialogue("Halt!\nDrop it.");
            Assert.Equal("Halt!\nDrop it.", text.text);
            Assert.Equal(height, container.sizeDelta.y);
        }

        [Fact]
        public void BossDialogueBringsTheSpeakerForwardFromTheRestingPositions()
        {
            Image cardo = Make<Image>(), boss = Make<Image>();
            // Cardo rests at x 0 and the boss at x 10. The Step runs the handler's start-up before
            // any dialogue line.
            boss.transform.position = new Vector3(10f, 0f, 0f);
            TextMeshProUGUI cardoName = Make<TextMeshProUGUI>(), bossName = Make<TextMeshProUGUI>();
            var dialogue = Make<DialogueDisplayHandler>();
            EngineHost.Set(dialogue, "dialogueText", Make<TextMeshProUGUI>());
            EngineHost.Set(dialogue, "cardoImage", cardo);
            EngineHost.Set(dialogue, "bossImage", boss);
            EngineHost.Set(dialogue, "cardoName", cardoName);
            EngineHost.Set(dialogue, "bossName", bossName);
            EngineHost.Step();

            dialogue.UpdateCardo("Surrender!");
            EngineHost.Run(0.3f);
            // Two Cardo lines in a row still end at x 3, not 6. The speaker is meanwhile shown at
            // full scale with a 90-point name, while the boss shrinks to 0.8 and its name turns
            // gray.
            dialogue.UpdateCardo("Now!"); // measured from the resting place: no drift
            EngineHost.Run(0.3f);
            Assert.Equal(3f, cardo.transform.position.x, 3);
            Assert.True(boss.transform.localScale == new Vector3(0.8f, 0.8f, 1f));
            Assert.Equal(90f, cardoName.fontSize);
            Assert.Equal(Color.gray, bossName.color);

            // When the boss speaks, Cardo returns to 0 and the boss moves 3 inward, from 10 to 7.
            // The images swap gray and white, and Cardo's name drops to 70.
            dialogue.UpdateBoss("Never.");
            EngineHost.Run(0.3f);
            Assert.Equal(0f, cardo.transform.position.x, 3);
            Assert.Equal(7f, boss.transform.position.x, 3);
            Assert.Equal(Color.gray, cardo.color);
            Assert.Equal(Color.white, boss.color);
            Assert.Equal(70f, cardoName.fontSize);
        }

        // --- small UI parts ---

        [Theory]
        [InlineData("Tutorial", true)]
        [InlineData("Mission 1", false)]
        public void TutorialLevelShowsObjectivesAndBlocksRetry(string level, bool tutorial)
        {
            // The level name "Tutorial" turns the objectives on, disables retry and greys its
            // image. "Mission 1" gets the reverse.
            MadLevel.currentLevelName = level;
            var objectives = new GameObject("Objectives");
            objectives.SetActive(false);
            var retry = Make<Button>();
            var retryImage = Make<Image>();
            var display = Make<TutorialObjectivesDisplay>();
            EngineHost.Set(display, "tutorial", objectives);
            EngineHost.Set(display, "retryButton", retry);
            EngineHost.Set(display, "retryImage", retryImage);
            EngineHost.Step();
            Assert.Equal(tutorial, objectives.activeSelf);
            Assert.Equal(!tutorial, retry.interactable);
            Assert.Equal(tutorial ? Color.grey : Color.white, retryImage.color);
        }

        [Fact]
        public void MysteryBoxStarFliesToTargetShrinksAndHides()
        {
            var box = Make<MysterBoxDisplayHandler>();
            box.objectToMove = new GameObject("Star");
            box.text = Make<TextMeshProUGUI>();
            box.targetLocation = new GameObject("Counter").transform;
            box.targetLocation.position = new Vector3(4f, 8f, 0f);
            EngineHost.Set(box, "duration", 0.5f);
            // With delay 0.5 and duration 0.5, the star has not left the origin at 0.4 s. By 1.1 s
            // it has arrived, shrunk to zero scale and been hidden with the text, and the text
            // sits at the target (4, 8).
            EngineHost.Set(box, "delay", 0.5f);

            box.MoveStar();
            EngineHost.Run(0.4f);
            Assert.True(box.objectToMove.transform.position == Vector3.zero);
            EngineHost.Run(0.7f);
            Assert.False(box.objectToMove.activeSelf || box.text.gameObject.activeSelf);
            Assert.True(box.text.transform.position == new Vector3(4f, 8f, 0f));
            Assert.True(box.objectToMove.transform.localScale == Vector3.zero);
        }

        static UIToggle MakeToggle(Transform group, bool isOn, bool offAtStart)
        {
            var go = new GameObject("Toggle");
            // The toggle keeps its local placement under the parent that holds the ToggleGroup the
            // element is expected to join.
            go.transform.SetParent(group, false);
            go.AddComponent<Toggle>().isOn = isOn;
            var toggle = go.AddComponent<UIToggle>();
            var element = go.AddComponent<ToggleGroupElement>();
            EngineHost.Set(element, "toggle", toggle);
            EngineHost.Set(element, "toggleOffAtStart", offAtStart);
            return toggle;
        }

        [Fact]
        public void ToggleElementsJoinTheParentGroupAndCanStartOff()
        {
            var group = Make<ToggleGroup>().transform;
            // The first toggle starts on but is flagged to turn off at start. The second starts
            // off and keeps its state.
            UIToggle first = MakeToggle(group, true, true), second = MakeToggle(group, false, false);
            int offClicks = 0;
            first.OnClickToggleOff.AddListener(() => offClicks++);
            second.OnClickToggleOff.AddListener(() => offClicks += 10);
            // After start-up the first toggle is off and the off count is 1, not 10 or 11, so only
            // the first toggle's off listener ran.
            EngineHost.Step();
            Assert.False(first.IsOn);
            Assert.Equal(1, offClicks);

            // Turning the first toggle on switches the second off, which shows both joined the
            // same group.
            second.IsOn = true;
            first.IsOn = true;
            Assert.False(second.IsOn);
        }

        [Fact]
        public void UIElementContextRepositionsTheElementsAnchor()
        {
            var element = Make<UIElement>();
            element.gameObject.AddComponent<RectTransform>();
            var context = Make<UIElementContext>();
            EngineHost.Set(context, "element", element);
            // Reposition writes the vector into the element's RectTransform anchoredPosition.
            context.Reposition(new Vector2(12f, -30f));
            Assert.Equal(new Vector2(12f, -30f), element.rectTransform().anchoredPosition);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void AppsFlyerStartsOnlyWhenEnabled(bool enabled)
        {
            var init = Make<AppsFlyerInitializer>();
            init.enableAppsFlyer = enabled;
            init.appID = "com.example.game";
            // Disabled, nothing reaches the tracker: no launch and no app id. Enabled, one launch
            // is tracked, the app id is passed on, and the callback listener name is registered
            // first.
            EngineHost.Step();
            Assert.Equal(enabled ? 1 : 0, AppsFlyer.appLaunchesTracked);
            Assert.Equal(enabled ? "com.example.game" : null, AppsFlyer.appID);
            if (enabled) Assert.Equal("AppsFlyerTrackerCallbacks", AppsFlyer.conversionDataListener[0]);
        }

        [Fact]
        public void GachaBarShowsTheValue()
        {
            var bar = Make<GachaBarHandler>();
            bar.thisBar = Make<EnergyBar>();
            bar.UpdateBar(70);
            Assert.Equal(70, bar.thisBar.valueCurrent);
        }

        [Fact]
        public void RectTransformCacheHandsTheSavedRectToALaterLoader()
        {
            var saver = Make<RectTransformCache>();
            saver.gameObject.AddComponent<RectTransform>();
            // The saver stores its own RectTransform in the static cache.
            saver.Save();

            var go = new GameObject("Loader");
            // The loader's object stays inactive while its load-on-awake flag is set, so that
            // activating it runs Awake with the flag in place and raises the load event with the
            // saver's transform.
            go.SetActive(false);
            var loader = go.AddComponent<RectTransformCache>();
            EngineHost.Set(loader, "isLoadOnAwake", true);
            RectTransform loaded = null;
            loader.OnLoadEvent.AddListener(r => loaded = r);
            go.SetActive(true);
            Assert.Same(saver.transform, loaded);
        }

        static FormattedText Formatted(string format, out TextMeshProUGUI text)
        {
            // The out parameter hands back the text the FormattedText writes into, so the test can
            // read the formatted result.
            text = Make<TextMeshProUGUI>();
            var formatted = text.gameObject.AddComponent<FormattedText>();
            EngineHost.Set(formatted, "format", format);
            return formatted;
        }

        [Theory]
        [InlineData("Powerup Drop Rate", "5", "+5%", true)]
        [InlineData("Health", "0", "+0", false)]
        [InlineData("Health", "40", "+40", true)]
        public void AttributeRowFormatsItsValueAndHidesEmptyHealth(string name, string amount, string shown, bool visible)
        {
            var row = Make<ActorAttributeRow>();
            var icon = Make<Image>();
            EngineHost.Set(row, "name", Formatted("{0}:", out var label));
            EngineHost.Set(row, "amount", Formatted("+{0}", out var value));
            EngineHost.Set(row, "icon", icon);
            int inits = 0;
            // OnInit is fetched and counted to show that Init raises it exactly once.
            EngineHost.Get<UnityEngine.Events.UnityEvent>(row, "OnInit").AddListener(() => inits++);
            var sprite = new Sprite();

            row.Init(name, amount, sprite);
            Assert.Equal(name + ":", label.text);
            Assert.Equal(shown, value.text);
            Assert.Equal(visible, row.gameObject.activeSelf);
            Assert.Equal(1, inits);
            Assert.Same(sprite, icon.sprite);
        }

        [Fact]
        public void CameraTargetAssignerAddsItselfToTheMainCamera()
        {
            var camera = Make<Camera>();
            // The rig sits on the camera tagged MainCamera. After start-up the assigner is its
            // only target, with the offset (0, 2).
            camera.tag = "MainCamera";
            var rig = camera.gameObject.AddComponent<ProCamera2D>();
            var assigner = Make<CameraTargetAssigner>();
            EngineHost.Set(assigner, "offset", new Vector2(0f, 2f));
            EngineHost.Step();
            CameraTarget target = Assert.Single(rig.CameraTargets);
            Assert.Same(assigner.transform, target.TargetTransform);
            Assert.Equal(new Vector2(0f, 2f), target.TargetOffset);
        }

        [Theory]
        [InlineData("Powerup Drop", "5% Powerup Drop")]
        [InlineData("Damage", "5 Damage")]
        public void ArmoryAttributeTextIsBuiltWhenThePoolSpawnsIt(string attribute, string expected)
        {
            Make<PoolBoss>();
            var prefab = new GameObject("AttributeText");
            var handler = prefab.AddComponent<ArmoryAttributeTextHandler>();
            handler.attributeName = MakeChildText(prefab, attribute);
            handler.attributeValue = MakeChildText(prefab, "5");
            handler.attributeContainer = MakeChildText(prefab, "");
            // The attribute fields are filled before the prefab is handed to the pool.
            EngineHost.MarkPrefab(prefab);

            // Spawning through PoolBoss builds the container text. "Powerup Drop" gets a percent
            // after the value and "Damage" does not, each followed by its name.
            Transform spawned = PoolBoss.Spawn(prefab.transform, Vector3.zero, Quaternion.identity, null);
            Assert.Equal(expected, spawned.GetComponent<ArmoryAttributeTextHandler>().attributeContainer.text);
        }

        static TextMeshProUGUI MakeChildText(GameObject parent, string text)
        {
            var child = new GameObject("Text");
            child.transform.SetParent(parent.transform, false);
            var tmp = child.AddComponent<TextMeshProUGUI>();
            tmp.text = text;
            return tmp;
        }
    }
}
