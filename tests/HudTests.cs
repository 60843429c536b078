/*
 * Drives HUD handlers directly and checks what they display. Covered are the combo label and value
 * flight, the multi-kill effect timer, world-variable texts fed through listeners and a
 * dispatcher, tweened counters, the coins pulse and a mirrored text shadow. Each test builds its
 * UI objects by hand and points the handler's serialized fields at them with EngineHost.Set. It
 * then changes a world variable or calls the handler, advances time with EngineHost.Run, and reads
 * positions, active flags and text. MakeComboDisplay needs no instance state and is internal
 * static.
 */
using System.Collections.Generic;
using DarkTonic.CoreGameKit;
using GarleLin;
using Probinsyano2;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

namespace Game.Tests
{
    public class HudTests : EngineTest
    {
        /// <summary>
        /// Setting CurrentIntValue or CurrentFloatValue on the returned variable is how these tests
        /// set off change handling in the HUD components.
        /// </summary>
        static InGameWorldVariable Var(string name) { return WorldVariableTracker.GetWorldVariable(name); }

        /// <summary>
        /// Each call makes a new GameObject, so two texts with the same name are still separate
        /// objects.
        /// </summary>
        static TextMeshProUGUI Text(string name) { return new GameObject(name).AddComponent<TextMeshProUGUI>(); }

        // Combo HUD: the label rests at y 5 and hides at y 10; the value, its own text, rests at (1, 2)
        // and flies to the score spot at (8, 9).
        internal static ComboStreakDisplayHandler MakeComboDisplay()
        {
            var label = new GameObject("ComboLabel");
            label.transform.position = new Vector3(0f, 5f, 0f);
            var labelTarget = new GameObject("LabelTarget");
            labelTarget.transform.position = new Vector3(0f, 10f, 0f);
            var text = Text("Combo");
            text.transform.position = new Vector3(1f, 2f, 0f);
            var scoreSpot = new GameObject("ScoreSpot");
            scoreSpot.transform.position = new Vector3(8f, 9f, 0f);
            var display = Make<ComboStreakDisplayHandler>();
            EngineHost.Set(display, "comboLabel", label);
            EngineHost.Set(display, "combo", text.gameObject);
            EngineHost.Set(display, "comboLabelTarget", labelTarget);
            EngineHost.Set(display, "comboTarget", scoreSpot);
            EngineHost.Set(display, "comboStreakText", text);
            EngineHost.Set(display, "scoreText", Text("Score"));
            // After this step the label already sits at its hidden y of 10, as the first combo
            // test asserts before showing anything.
            EngineHost.Step();
            return display;
        }

        ComboStreakDisplayHandler display;
        GameObject label, combo;
        TextMeshProUGUI comboText;
        /// <summary>
        /// State shared by the combo tests: MakeCombo fills these fields, and moves counts each
        /// onMoveText raise.
        /// </summary>
        int moves;

        void MakeCombo(int points, int streak)
        {
            display = MakeComboDisplay();
            label = EngineHost.Get<GameObject>(display, "comboLabel");
            comboText = EngineHost.Get<TextMeshProUGUI>(display, "comboStreakText");
            combo = comboText.gameObject;
            // onMoveText is counted so tests can tell whether a flight completed.
            EngineHost.Get<UnityEvent>(display, "onMoveText").AddListener(() => moves++);
            // The display writes these as points x streak, e.g. 4 and 3 give 4 x 3.
            Var("CurrentComboPoints").CurrentIntValue = points;
            Var("CurrentStreak").CurrentIntValue = streak;
        }

        [Fact]
        public void ComboLabelSlidesInOnShowAndValueFliesToScore()
        {
            MakeCombo(4, 3);
            Assert.Equal(10f, label.transform.position.y);
            Assert.False(label.activeSelf);

            // UpdateText(true) activates the label and value and brings the label from y 10 down
            // to 5 within 0.3 s.
            display.UpdateText(true);
            EngineHost.Run(0.3f);
            Assert.True(label.activeSelf && combo.activeSelf);
            Assert.Equal(5f, label.transform.position.y, 3);
            Assert.Equal("4 x 3", comboText.text);

            // MoveText flies the value toward the score spot: 0.1 s in, x lies between the rest x
            // of 1 and the target x of 8.
            display.MoveText();
            EngineHost.Run(0.1f);
            Assert.InRange(combo.transform.position.x, 2f, 7f);
            // By 0.5 s the flight has ended exactly once; the value is back at (1, 2) and hidden,
            // and the label is at y 10 again. Unity's Vector3 == allows a tiny tolerance.
            EngineHost.Run(0.4f);
            Assert.Equal(1, moves);
            Assert.True(combo.transform.position == new Vector3(1f, 2f, 0f));
            Assert.False(combo.activeSelf);
            Assert.Equal(10f, label.transform.position.y, 3);
        }

        [Fact]
        public void ComboChangesDuringFlightWaitAndAreRedrawnOnLanding()
        {
            MakeCombo(4, 3);
            display.UpdateText(true);
            display.MoveText();

            // An update arriving mid-flight is held: the shown text stays 4 x 3.
            Var("CurrentComboPoints").CurrentIntValue = 2;
            Var("CurrentStreak").CurrentIntValue = 1;
            display.UpdateText(true);
            Assert.Equal("4 x 3", comboText.text);

            // On landing the score banks 4 × 3 = 12; the held 2 x 1 is then drawn and the value is
            // visible again.
            EngineHost.Run(0.5f);
            Assert.Equal(12, Var("CurrentScore").CurrentIntValue);
            Assert.Equal("2 x 1", comboText.text);
            Assert.True(combo.activeSelf);
        }

        [Fact]
        public void MoveTextWithoutComboPointsBanksNothing()
        {
            // With 0 points MoveText raises no onMoveText, and the streak keeps its 3.
            MakeCombo(0, 3);
            display.MoveText();
            EngineHost.Run(0.5f);
            Assert.Equal(0, moves);
            Assert.Equal(3, Var("CurrentStreak").CurrentIntValue);
        }

        [Fact]
        public void MultiKillEffectHidesOneSecondAfterTheLastShow()
        {
            var effect = new GameObject("MultiKillFx");
            effect.SetActive(false);
            var display = Make<MultiKillStreakDisplayHandler>();
            EngineHost.Set(display, "multiKillEffect", effect);

            display.ShowMultiKillEffect();
            // First show at 0 s, second at 0.6 s. At 1.2 s the effect is still on, only 0.6 s
            // after the last show; by 1.7 s, 1.1 s after it, it is off.
            EngineHost.Run(0.6f, 0.1f);
            display.ShowMultiKillEffect();
            EngineHost.Run(0.6f, 0.1f);
            Assert.True(effect.activeSelf);
            EngineHost.Run(0.5f, 0.1f);
            Assert.False(effect.activeSelf);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void WorldVariableListenerCustomWritesValueThenRaisesEvent(bool asFloat)
        {
            var text = Text("Coins");
            var listener = Make<WorldVariableListenerCustom>();
            listener.variableName = "Coins";
            EngineHost.Set(listener, "text", text);
            var seen = new List<string>();
            // The text is captured inside OnValueUpdated, so the check proves it was written
            // before the event fired.
            EngineHost.Get<UnityEvent>(listener, "OnValueUpdated").AddListener(() => seen.Add(text.text));

            if (asFloat) Var("Coins").CurrentFloatValue = 2.5f;
            else Var("Coins").CurrentIntValue = 7;
            // 2.5f.ToString() follows the current culture's decimal separator, so the expectation
            // matches whatever separator the machine uses.
            string expected = asFloat ? 2.5f.ToString() : "7";
            Assert.Equal(new[] { expected }, seen);
        }

        // A WorldVariableDispatcher for Coins and a text listening to its messages.
        WorldVariableListenerTMPProInt MakeCoinsText(bool isTween = false, bool dispatchOnStart = false)
        {
            var go = new GameObject("CoinsHud");
            // While inactive, Unity does not awaken or enable the added components, so they first
            // run when a test activates the object with every field set.
            go.SetActive(false);
            var dispatcher = go.AddComponent<WorldVariableDispatcher>();
            dispatcher.variableName = "Coins";
            EngineHost.Set(dispatcher, "isDispatchOnStart", dispatchOnStart);
            var listener = go.AddComponent<WorldVariableListenerTMPProInt>();
            EngineHost.Set(listener, "textMesh", go.AddComponent<TextMeshProUGUI>());
            // This prefix is why shown texts read x3, x7 and so on.
            EngineHost.Set(listener, "prefix", "x");
            EngineHost.Set(listener, "variableName", "Coins");
            EngineHost.Set(listener, "isTween", isTween);
            return listener;
        }

        static string Shown(WorldVariableListenerTMPProInt listener)
        {
            // The text is read through the listener's own textMesh field, since MakeCoinsText
            // returns only the listener.
            return EngineHost.Get<TextMeshProUGUI>(listener, "textMesh").text;
        }

        [Fact]
        public void WorldVariableChangeReachesTextThroughDispatcher()
        {
            // Set before the HUD is activated, so the x3 shown afterwards can only come from the
            // dispatch on start.
            Var("Coins").CurrentIntValue = 3;
            var listener = MakeCoinsText(dispatchOnStart: true);
            var changes = new List<(int, int)>();
            listener.onUpdated.AddListener((a, b) => changes.Add((a, b)));
            listener.gameObject.SetActive(true);
            EngineHost.Step();
            Assert.Equal("x3", Shown(listener));

            Var("Coins").CurrentIntValue = 7;
            Assert.Equal("x7", Shown(listener));
            Assert.Equal(new[] { (3, 3), (3, 7) }, changes);   // the current value once at start, then the change

            // A float variable's change goes out under the same key.
            var gems = Make<WorldVariableDispatcher>();
            gems.variableName = "Gems";
            float got = 0f;
            // The message key is WORLD_VARIABLE_CHANGED_ followed by the upper-cased variable
            // name, and its Data is a WorldVariableData<float> whose newValue carries the new 1.5.
            com.ootii.Messages.MessageDispatcher.AddListener("WORLD_VARIABLE_CHANGED_GEMS", m => got = ((WorldVariableData<float>)m.Data).newValue);
            Var("Gems").CurrentFloatValue = 1.5f;
            Assert.Equal(1.5f, got);
        }

        [Fact]
        public void TweenedCoinsTextCountsUpToTheNewValue()
        {
            var listener = MakeCoinsText(isTween: true);
            var counter = Make<DOTweenAnimateInt>();
            // With isTween, onUpdated starts the integer tween and the tween's onUpdate writes the
            // text, so the value counts up instead of jumping.
            listener.onUpdated.AddListener(counter.DoPlay);
            counter.onUpdate.AddListener(listener.UpdateText);
            listener.gameObject.SetActive(true);
            EngineHost.Step();

            Var("Coins").CurrentIntValue = 100;
            // Right after the change the text still reads x0.
            Assert.Equal("x0", Shown(listener));
            EngineHost.Run(0.5f);
            // Substring(1) drops the x prefix before parsing.
            int midway = int.Parse(Shown(listener).Substring(1));
            Assert.InRange(midway, 1, 99);
            EngineHost.Run(0.6f);
            Assert.Equal("x100", Shown(listener));
        }

        [Fact]
        public void ObjectivesCounterShowsEachValueOfAnAnimatedCount()
        {
            var text = Text("Counter");
            var handler = Make<ObjectivesUICounterTextHandler>();
            EngineHost.Set(handler, "counterText", text);
            var counter = Make<DOTweenAnimateInt>();
            counter.onUpdate.AddListener(handler.UpdateCounter);

            counter.DoPlay(0, 25);
            // After 1.1 s the count from 0 to 25 has ended and its final value is on the text.
            EngineHost.Run(1.1f);
            Assert.Equal("25", text.text);
        }

        [Fact]
        public void CoinsPulseRestartedMidwayStillEndsAtNormalSize()
        {
            var coins = new GameObject("Coins");
            var handler = Make<CoinsDisplayHandler>();
            EngineHost.Set(handler, "coinsDisplay", coins);

            handler.Pulse();
            EngineHost.Run(0.1f);
            Assert.NotEqual(1f, coins.transform.localScale.x);
            // The second Pulse starts 0.1 s into the first, while the scale is off 1.
            handler.Pulse();
            EngineHost.Run(0.5f);
            // After another 0.5 s the scale must be exactly one, so a pulse restarted mid-way does
            // not keep the mid-pulse size as its rest size.
            Assert.True(coins.transform.localScale == Vector3.one, coins.transform.localScale.ToString());
        }

        [Fact]
        public void TextMeshCopyMirrorsWordIntoShadow()
        {
            var copy = Make<TextMeshCopy>();
            copy.word = Text("Word");
            copy.shadow = Text("Shadow");
            copy.word.text = "HEADSHOT";
            // The shadow picks up the word on the first step without a call.
            EngineHost.Step();
            Assert.Equal("HEADSHOT", copy.shadow.text);

            copy.word.text = "COMBO";
            // A later change to the word is copied by calling UpdateText.
            copy.UpdateText();
            Assert.Equal("COMBO", copy.shadow.text);
        }
    }
}
