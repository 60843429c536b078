/*
 * Runs NodeCanvas action and condition tasks one at a time against a single Blackboard named
 * Level, as a flow graph would, and checks what they change. The effects checked are on the player
 * mover, sector messages, saved preferences, audio mute state, camera, HUD and tutorial objects.
 * Run and Check pass the blackboard's transform and the blackboard itself. BBParameter fields are
 * bound by name, so a task reads whatever the test stored under that key and writes into it.
 * Helpers create tagged objects, fill serialized fields through EngineHost.Set, and build the
 * mover and sector trigger points the rail tests walk through. The constructor clears the static
 * NotificationShown.isShown, since a static value outlives the test instance.
 */
using System.Collections.Generic;
using com.ootii.Messages;
using Com.LuisPedroFonseca.ProCamera2D;
using DarkTonic.CoreGameKit;
using DarkTonic.MasterAudio;
using DoozyUI;
using GarleLin;
using MadLevelManager;
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Dialogue;
using NodeCanvas.Tasks.Gameflow;
using NodeCanvas.Tasks.Missions;
using NodeCanvas.Tasks.Tutorial;
using Probinsyano2;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using TutorialShowPowerups = NodeCanvas.Tasks.Tutorial.ShowPowerupsButton;

namespace Game.Tests;

public class LevelFlowTaskTests : EngineTest
{
    readonly Blackboard bb;

    public LevelFlowTaskTests() { bb = Make<Blackboard>("Level"); NotificationShown.isShown = false; }

    /// <summary>
    /// The Status is returned when the action runs; tests then advance time for tasks whose effect
    /// unfolds afterwards.
    /// </summary>
    Status Run(ActionTask task) { return task.ExecuteAction(bb.transform, bb); }
    bool Check(ConditionTask condition) { return condition.CheckCondition(bb.transform, bb); }
    /// <summary>
    /// A parameter bound only by name: tasks resolve it on the blackboard, reading or storing under
    /// that key.
    /// </summary>
    static BBParameter<T> Var<T>(string name) { return new BBParameter<T> { name = name }; }
    /// <summary>
    /// A new parameter on every read, always bound to the Mover key that Mover() fills.
    /// </summary>
    static BBParameter<PlayerMover> M { get { return Var<PlayerMover>("Mover"); } }
    /// <summary>
    /// Name and tag are the same string, for tasks that look objects up by tag.
    /// </summary>
    static GameObject Tagged(string tag) { return new GameObject(tag) { tag = tag }; }
    /// <summary>
    /// Sets each named field in order and returns the component, so building and wiring fit in one
    /// expression.
    /// </summary>
    static T Fill<T>(T c, params (string f, object v)[] fields) { foreach (var x in fields) EngineHost.Set(c, x.f, x.v); return c; }
    static Camera MainCamera() { var c = Make<Camera>("Main Camera"); c.tag = "MainCamera"; return c; }

    PlayerMover Mover()
    {
        // Layer 8 is named before the loader child is put on it.
        LayerMask.SetLayerName(8, "PlayerTriggerLoader");
        // At speed 5 the mover covers 10 units in 2 s, which sets the run times used below.
        var mover = Fill(Make<PlayerMover>("Player"), ("speed", 5f));
        var loader = new GameObject("Loader") { layer = 8 }; // trips the trigger points
        loader.transform.SetParent(mover.transform, false);
        loader.AddComponent<SphereCollider>();
        bb["Mover"] = mover;
        EngineHost.Step();
        return mover;
    }

    /// <summary>A sector's trigger point coming on: it announces itself to the mover.</summary>
    static void Point(TriggerPointType type, float x, Transform end = null)
    {
        var go = new GameObject(type.ToString());
        // Fields are filled while the object is inactive, so the point carries its type and end
        // point when it comes on.
        go.SetActive(false);
        go.transform.position = new Vector3(x, 0f, 0f);
        go.AddComponent<BoxCollider>().isTrigger = true;
        Fill(go.AddComponent<SectorTriggerPoint>(), ("type", type), ("endPoint", end));
        go.SetActive(true);
    }

    [Fact]
    public void RailTasksRunTheSectorPointByPointAndTheConditionsHearEachArrival()
    {
        var mover = Mover();
        var stop = new HasPlayerArrivedOnStopPoint();
        var run = new HasPlayerArrivedOnRunPoint();
        // Before any point has been reached, both conditions are false.
        Assert.False(Check(stop) || Check(run));
        Point(TriggerPointType.StopPoint, 10f);
        Assert.Equal(Status.Success, Run(new RunToNextPoint { mover = M }));
        // The 10-unit run to the stop point takes 2 s at speed 5; 2.2 s is enough.
        EngineHost.Run(2.2f);
        Assert.True(Check(stop));
        Assert.False(Check(stop) || Check(run)); // a message answers one check only

        var end = new GameObject("End").transform;
        end.position = new Vector3(30f, 0f, 0f);
        // The run point at x 20 carries an end point at x 30, which RunToEndPoint later heads for.
        Point(TriggerPointType.RunPoint, 20f, end);
        Run(new RunToNextPoint { mover = M });
        EngineHost.Run(2.2f);
        Assert.True(Check(run));
        bool finished = false;
        MessageDispatcher.AddListener(MessageEvents.SECTOR_FINISHED, m => finished = true);
        Assert.Equal(Status.Success, Run(new RunToEndPoint { mover = M }));
        // From 20 to 30 at speed 5 takes 2 s; the mover must land exactly on 30 and
        // SECTOR_FINISHED must be sent.
        EngineHost.Run(2.1f);
        Assert.True(finished && mover.transform.position.x == 30f);
    }

    [Fact]
    public void StopMovementHaltsTheRunShortOfThePoint()
    {
        var mover = Mover();
        Point(TriggerPointType.StopPoint, 10f);
        Run(new RunToNextPoint { mover = M });
        // One second in, the mover is partway to 10.
        EngineHost.Run(1f);
        Assert.Equal(Status.Success, Run(new StopMovement { mover = M }));
        float x = mover.transform.position.x;
        // Two more seconds after StopMovement leave it where it stopped, short of 10.
        EngineHost.Run(2f);
        Assert.True(x < 10f && mover.transform.position.x == x);
    }

    [Fact]
    public void UpdateStartSectorEventNamesTheNextSectorsEvent()
    {
        bb["Sector"] = 2;
        Run(new UpdateStartSectorEvent { currentSectorNum = Var<int>("Sector"), startSectorEvent = Var<string>("Event") });
        // The sector number is incremented in place, 2 to 3, and the event name is built from the
        // new number.
        Assert.Equal(3, bb.GetValue<int>("Sector"));
        Assert.Equal("StartSector3", bb.GetValue<string>("Event"));
    }

    [Fact]
    public void SetPlayerPrefsIntWritesTheKey()
    {
        Run(new SetPlayerPrefsInt { key = "TutorialDone", value = 1 });
        Assert.Equal(1, PlayerPrefsPlus.GetInt("TutorialDone", 0));
    }

    [Theory]
    [InlineData(4, 0, 5)]
    [InlineData(5, 1, 0)] // the mystery box is out: counting starts again
    [InlineData(5, 0, 5)]
    public void UpdatePlaysCountsToFiveAndRestartsOnceTheMysteryBoxIsOut(int plays, int mysteryBox, int expected)
    {
        // Plays count up to 5 and stay there until MysteryBox is non-zero, when they drop to 0: 4
        // becomes 5, 5 stays 5, 5 with the box out becomes 0.
        PlayerPrefsPlus.SetInt("AP2_Plays", plays);
        WorldVariableTracker.GetWorldVariable("MysteryBox").CurrentIntValue = mysteryBox;
        Run(new UpdatePlays());
        Assert.Equal(expected, PlayerPrefsPlus.GetInt("AP2_Plays", 0));
        // UniRate's event count is 1 after the single run, in every case.
        Assert.Equal(1, UniRate.Instance.eventCount);
    }

    [Theory]
    [InlineData(true, false)]
    [InlineData(false, true)]
    public void SoundTasksActOnlyWhileTheirSettingIsOn(bool sfxOn, bool bgmOn)
    {
        // A setting is on unless 0 is stored; sound the player turned off stays muted.
        if (!sfxOn) { PlayerPrefs.SetInt("SfxStatus", 0); MasterAudio.MuteBus("SFX"); }
        if (!bgmOn) { PlayerPrefs.SetInt("BgmStatus", 0); MasterAudio.MutePlaylist("Music"); }
        // Both mute tasks leave both channels muted, whichever setting is off.
        Run(new MuteBus { busName = "SFX" });
        Run(new MuteBGM { playlistName = "Music" });
        Assert.True(MasterAudio.MutedBuses.Contains("SFX") && MasterAudio.MutedPlaylists.Contains("Music"));
        // The unmute task for a channel whose setting stores 0 leaves it muted; the other channel
        // is unmuted.
        Run(new UnmuteBus { busName = "SFX" });
        Run(new UnmuteBGM { playlistName = "Music" });
        Assert.Equal(!sfxOn, MasterAudio.MutedBuses.Contains("SFX"));
        Assert.Equal(!bgmOn, MasterAudio.MutedPlaylists.Contains("Music"));
    }

    [Fact]
    public void ToggleNotificationShownKeepsTheFocusNotificationAway()
    {
        var panel = new GameObject("Notification");
        Make<AndroidFocusHandler>().notif = panel.AddComponent<NotificationShowHide>();
        panel.SetActive(false);
        // With the shown flag set, losing focus leaves the notification panel hidden.
        Run(new ToggleNotificationShown { status = true });
        EngineHost.SendApplicationMessage("OnApplicationFocus", false);
        Assert.False(panel.activeSelf);
        // After clearing the flag, the same focus loss shows the panel.
        Run(new ToggleNotificationShown { status = false });
        EngineHost.SendApplicationMessage("OnApplicationFocus", false);
        Assert.True(panel.activeSelf);
    }

    [Fact]
    public void AssignCameraTargetHandsTheTargetToProCamera()
    {
        var proCamera = MainCamera().gameObject.AddComponent<ProCamera2D>();
        var player = new GameObject("Player");
        bb["Player"] = player;
        Run(new AssignCameraTarget { target = Var<GameObject>("Player"), offset = new Vector2(0f, 2f) });
        // ProCamera2D ends with exactly one target: the player's transform with offset (0, 2).
        CameraTarget target = Assert.Single(proCamera.CameraTargets);
        Assert.Same(player.transform, target.TargetTransform);
        Assert.Equal(new Vector2(0f, 2f), target.TargetOffset);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void PowerupButtonsSlideToTheirTargetInHalfASecond(bool tutorial)
    {
        GameObject buttons = Tagged("PowerupButtons"), target = Tagged("PowerupButtonsTarget");
        target.transform.position = new Vector3(0f, -3f, 0f);
        bb["Powerups"] = Fill(Make<PowerupsUiReference>(), ("powerupButtons", buttons), ("target", target));
        // The tutorial variant is given no parameter, yet moves the same tagged buttons.
        Run(tutorial ? new TutorialShowPowerups()
            : new NodeCanvas.Tasks.Gameflow.ShowPowerupsButton { powerupsUiReference = Var<PowerupsUiReference>("Powerups") });
        // Not on the target at 0.4 s, on it by 0.55 s: the slide lasts about half a second.
        EngineHost.Run(0.4f);
        Assert.False(buttons.transform.position == target.transform.position);
        EngineHost.Run(0.15f);
        Assert.True(buttons.transform.position == target.transform.position);
    }

    [Theory]
    [InlineData(600, true)]
    [InlineData(100, false)]
    public void MissionCheckTaskStoresTheMedalThatHasOneMedalSees(int score, bool medal)
    {
        MadLevel.currentLevelName = "Mission 1";
        var mission = ScriptableObject.CreateInstance<MissionData>();
        mission.id = "Mission 1";
        // Bronze needs 500 as its first requirement, so 600 earns it; 100 earns nothing, since
        // silver and gold need 1000.
        mission.bronzeMedalRequirements = new List<int> { 500, 0 };
        mission.silverMedalRequirements = mission.goldMedalRequirements = new List<int> { 1000, 0 };
        bb["Missions"] = Fill(Make<MissionsHandler>(), ("missions", new List<MissionData> { mission }));
        EngineHost.Step();
        WorldVariableTracker.GetWorldVariable("CurrentScore").CurrentIntValue = score;
        // The check task succeeds either way; HasOneMedal then reports whether a medal was stored.
        Assert.Equal(Status.Success, Run(new CheckMissionAccomplished { missionsHandler = Var<MissionsHandler>("Missions") }));
        Assert.Equal(medal, Check(new HasOneMedal()));
    }

    [Fact]
    public void DialogueTasksStoreThePopupsHandlerAndShowEachSpeaker()
    {
        var popup = Make<UINotification>("Popup");
        popup.tag = "TutorialDialogue";
        TextMeshProUGUI text = Make<TextMeshProUGUI>(), cardo = Make<TextMeshProUGUI>(), boss = Make<TextMeshProUGUI>();
        Fill(popup.gameObject.AddComponent<DialogueDisplayHandler>(), ("dialogueText", text), ("cardoName", cardo),
            ("bossName", boss), ("cardoImage", Make<Image>()), ("bossImage", Make<Image>()));
        EngineHost.Step();
        bb["Popup"] = popup;
        bb.SetValue("Dialogue", null); // declared in the graph, empty
        var handler = Var<DialogueDisplayHandler>("Dialogue");

        // Puts the popup's DialogueDisplayHandler into the blackboard key named by
        // dialogueDisplayHandlerVariableName, which the following tasks read through handler.
        Run(new StoreDialogueDisplayHandler { dialoguePopup = Var<UINotification>("Popup"), dialogueDisplayHandlerVariableName = "Dialogue" });
        Run(new UpdateMonologue { dialogueDisplayHandler = handler, dialogueText = "Quiet here." });
        Assert.Equal("Quiet here.", text.text);
        Run(new UpdateCardoDialogue { dialogueDisplayHandler = handler, dialogueText = "Surrender!" });
        // The speaker's name is set to 90; the boss line shows the other speaker then falls back
        // to 70.
        Assert.Equal(90f, cardo.fontSize);
        Run(new UpdateBossDialogue { dialogueDisplayHandler = handler, dialogueText = "Never." });
        Assert.True(text.text == "Never." && boss.fontSize == 90f && cardo.fontSize == 70f);
        Run(new StoreTutorialDialogue { dialogueDisplayHandler = Var<DialogueDisplayHandler>("Tutorial") });
        // StoreTutorialDialogue writes into the Tutorial key the same instance the Dialogue
        // parameter reads.
        Assert.Same(handler.value, bb.GetValue<DialogueDisplayHandler>("Tutorial"));
    }

    [Theory]
    [InlineData(true, 0f)]
    [InlineData(false, -960f)]
    public void ToggleDialoguePopupParksItOnOrOffScreen(bool show, float x)
    {
        var popup = (RectTransform)new GameObject("DialoguePopup", typeof(RectTransform)).transform;
        popup.anchoredPosition = new Vector2(5f, 5f);
        // The popup is found by its object name.
        Run(new ToggleDialoguePopup { popupName = "DialoguePopup", status = show });
        // Showing gives (0, 0) and hiding (-960, 0); starting from (5, 5) shows both axes are
        // overwritten.
        Assert.Equal(new Vector2(x, 0f), popup.anchoredPosition);
    }

    [Theory]
    [InlineData("Boss 1", true)]
    [InlineData("boss 1", false)]
    public void CheckCurrentSceneMatchesTheLevelNameExactly(string scene, bool expected)
    {
        MadLevel.currentLevelName = "Boss 1";
        // The comparison is case-sensitive: boss 1 does not match Boss 1.
        Assert.Equal(expected, Check(new CheckCurrentScene { sceneNameToCompare = scene }));
    }

    [Theory]
    [InlineData(0.5f, 0.5f)]
    [InlineData(-1f, 1f)] // no speed: the rig's own targetZoomSpeed
    public void ZoomInOnBossPansToTheTaggedBossAndZoomOutReturns(float speed, float seconds)
    {
        var camera = MainCamera();
        camera.transform.position = new Vector3(0f, 2f, -5f);
        var proCamera = camera.gameObject.AddComponent<ProCamera2D>();
        Fill(camera.gameObject.AddComponent<CameraHandler>(), ("proCamera", proCamera), ("targetZoomSpeed", 1f));
        Tagged("Boss").transform.position = new Vector3(4f, 0f, 10f);
        var close = new Vector3(4f, 1f, 7f);

        // The camera goes to the tagged Boss position plus offset, (4, 0, 10) + (0, 1, -3) = (4,
        // 1, 7), and ProCamera2D ends up disabled.
        Run(new ZoomInOnBoss { offset = new Vector3(0f, 1f, -3f), speed = speed });
        // The checks bracket the end of the move: not there 0.1 s before it, there 0.05 s after.
        EngineHost.Run(seconds - 0.1f);
        Assert.False(camera.transform.position == close);
        EngineHost.Run(0.15f);
        Assert.True(camera.transform.position == close && !proCamera.enabled);
        // Zooming out returns the camera to its start (0, 2, -5) within 0.5 s and turns
        // ProCamera2D back on.
        Run(new ZoomOutOnBoss { speed = 0.5f });
        EngineHost.Run(0.55f);
        Assert.True(camera.transform.position == new Vector3(0f, 2f, -5f) && proCamera.enabled);
    }

    [Fact]
    public void BossKilledFlagsTheWaveBlackboard()
    {
        var wave = Make<Blackboard>("Wave");
        wave["isBossKilled"] = false;
        Fill(Make<BossKilledHandler>(), ("waveBlackboard", wave));
        // BOSS_KILLED sets isBossKilled on the wave blackboard given to the handler.
        MessageDispatcher.SendMessage(MessageEvents.BOSS_KILLED);
        Assert.True(wave.GetValue<bool>("isBossKilled"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TutorialPointerIsFoundPlacedOverTheTargetBouncedAndHidden(bool hostage)
    {
        MainCamera().orthographic = true; // size 5 on 16:9: (0, 2.5) is viewport (0.5, 0.75)
        var canvas = new GameObject("Canvas", typeof(RectTransform)) { tag = "UICanvas" };
        ((RectTransform)canvas.transform).sizeDelta = new Vector2(800f, 600f);
        var arrow = new GameObject("Arrow", typeof(RectTransform));
        // The arrow is a child of the tagged pointer object; the store task for the chosen variant
        // finds it by that tag.
        arrow.transform.SetParent(Tagged(hostage ? "TutorialHostagePointer" : "TutorialPointer").transform, false);
        var image = arrow.AddComponent<Image>();
        arrow.SetActive(false);
        bb["Target"] = new GameObject("Target");
        ((GameObject)bb["Target"]).transform.position = new Vector3(0f, 2.5f, 10f);
        BBParameter<RectTransform> canvasVar = Var<RectTransform>("Canvas");
        BBParameter<Image> pointer = Var<Image>("Pointer");

        Run(hostage ? new StoreHostagePointer { uiCanvasRect = canvasVar, pointerImg = pointer } : new StorePointer { uiCanvasRect = canvasVar, pointerImg = pointer });
        // The target is mapped through the viewport onto the 800 × 600 canvas, measured from its
        // centre. Viewport (0.5, 0.75) gives (0, 150), and the offsets (10, 20) make (10, 170).
        Run(new ShowPointer { uiCanvas = canvasVar, pointer = pointer, target = Var<GameObject>("Target"), offsets = new Vector2(10f, 20f) });
        Assert.Equal(new Vector2(10f, 170f), image.rectTransform.anchoredPosition);
        Assert.True(arrow.activeSelf);
        // After 0.3 s the bounce has lifted the arrow's local y above 50.
        EngineHost.Run(0.3f);
        float y = arrow.transform.localPosition.y;
        Assert.True(y > 50f);
        // HidePointer deactivates the arrow within 0.3 s and leaves its y where the bounce had it.
        Run(new HidePointer { pointer = pointer });
        EngineHost.Run(0.3f);
        Assert.False(arrow.activeSelf);
        Assert.Equal(y, arrow.transform.localPosition.y); // the bounce was killed
    }

    [Fact]
    public void TutorialPointersAndCheckAreFoundAndPlayed()
    {
        // Saved before the pointer exists, so the flag must be read when the pointer object is
        // activated.
        Run(new SaveShowDestructiveBulletPointer { value = false });
        var bullet = new GameObject("BulletPointer");
        bullet.SetActive(false);
        var bulletImage = bullet.AddComponent<Image>();
        Fill(bullet.AddComponent<DestructiveBulletPointer>(), ("pointer", bulletImage));
        bullet.SetActive(true);
        Assert.False(bulletImage.enabled); // the saved flag hides it when it comes on

        var image = Tagged("TutorialGrenadePointer").AddComponent<Image>();
        image.enabled = false;
        var animator = Tagged("TutorialCheck").AddComponent<Animator>();
        // The grenade pointer and check animator are found by tag and stored under Grenade and
        // Check before being shown and played.
        Run(new StoreGrenadePointer { pointerImg = Var<Image>("Grenade") });
        Run(new ShowGrenadePointer { pointer = Var<Image>("Grenade") });
        Run(new StoreCheck { check = Var<Animator>("Check") });
        Run(new PlayCheckAnimation { check = Var<Animator>("Check") });
        EngineHost.Run(0.3f);
        // After 0.3 s the image is enabled and bounced above y 50, and the animator's check bool
        // is set.
        Assert.True(image.enabled && image.transform.localPosition.y > 50f && animator.GetBool("check"));
    }

    [Fact]
    public void TutorialFindsThePlayerLocksItsControlAndMakesItInvincible()
    {
        var player = Tagged("Player");
        var killable = player.AddComponent<Killable>();
        var controller = player.AddComponent<PlayerController>();
        EngineHost.Step();
        // The controller is found through the Player tag and stored under Controller, which the
        // toggle task then disables.
        Run(new StorePlayerController { playerController = Var<PlayerController>("Controller") });
        Run(new TogglePlayerController { playerController = Var<PlayerController>("Controller"), enable = false });
        Assert.False(controller.enabled);
        Run(new SetPlayerAsInvincible());
        // After SetPlayerAsInvincible, a 1-damage hit leaves currentHitPoints at 1.
        killable.TakeDamage(1);
        Assert.Equal(1, killable.currentHitPoints);
    }
}
