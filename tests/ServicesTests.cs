/*
 * These tests drive the game's service glue on an engine host: leaderboard scoring through a
 * behaviour-tree task and PlayMaker actions, the scrolling leaderboard screen, Firebase analytics
 * logging, JSON export and import of the store inventory, and the subscription buttons. Tests
 * build scene objects through Make and EngineHost, then advance frames with Step or Run so that
 * deferred service answers arrive before the asserts. They share one Blackboard and the
 * leaderboard id that the constructor sets. They also share the GooglePlayManager singleton, whose
 * player SignIn sets before scores are posted or read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DarkTonic.CoreGameKit;
using frame8.ScrollRectItemsAdapter.IncrementalItemFetchExample;
using GarleLin;
using HutongGames.PlayMaker;
using MadLevelManager;
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Analytics;
using Probinsyano2;
using SA.AndroidNative.Firebase;
using SimpleJSON;
using SIS;
using Subscription;
using Subscription.Internal;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests;

public class ServicesTests : EngineTest
{
    /// <summary>
    /// Leaderboard id written into SubscriptionSettings by the constructor; every PostScore and
    /// standings read here uses it.
    /// </summary>
    const string Board = "CgkBoard";
    /// <summary>
    /// These colours are written into the row prefab, and the leaderboard tests tell rows apart by
    /// them, so all four must stay distinct.
    /// </summary>
    static readonly Color Mine = Color.red, Other = Color.gray, OddPanel = new Color(0f, 0f, 1f), EvenPanel = Color.white;
    readonly Blackboard bb;

    /// <summary>
    /// The Blackboard named Game is what Run hands to tasks, and the id is set here so submit tasks
    /// and actions post to Board.
    /// </summary>
    public ServicesTests() { bb = Make<Blackboard>("Game"); SubscriptionSettings.Instance.LeaderboardId = Board; }

    static GooglePlayManager Gp { get { return GooglePlayManager.Instance; } }
    /// <summary>
    /// Returns only the immediate status; a task that waits reports Running here and its final
    /// status later on task.status.
    /// </summary>
    Status Run(ActionTask task) { return task.ExecuteAction(bb.transform, bb); }
    /// <summary>
    /// Tasks under test read scores and counters from these world variables by name.
    /// </summary>
    static void Var(string name, int value) { WorldVariableTracker.GetWorldVariable(name).CurrentIntValue = value; }
    static List<GPScore> Standings() { return Gp.Standings(Board); }
    static void SignIn() { Gp.player = new GooglePlayerTemplate("me", "Me"); }
    /// <summary>
    /// Each event becomes its name followed by key=value per parameter, space separated, e.g.
    /// Mission Played Mission=Mission 3, so a whole sequence compares in one assert.
    /// </summary>
    static string[] Logged() { return Analytics.Events.Select(e => string.Join(" ", new[] { e.Name }.Concat(e.Parameters.Select(p => p.Key + "=" + p.Value)))).ToArray(); }

    [Fact]
    public void FinalScoreGoesFromTheDispatcherTaskThroughThePlayMakerActionsToTheLeaderboard()
    {
        SignIn();
        // The dispatched final score is 900 + 100 = 1000, the value the standings check expects.
        Var("CurrentScore", 900); Var("BonusFinalScore", 100);
        var listen = new LeaderboardScoreListenAction { score = new FsmInt() };
        // Entering the state starts listening; the dispatcher task then fills score and finishes
        // the action.
        listen.OnEnter();
        Assert.Equal(Status.Success, Run(new LeaderboardScoreDispatcherTask()));
        Assert.True(listen.Finished);
        var submit = new LeaderboardSubmitScoreAction { score = listen.score };
        submit.OnEnter();
        Assert.True(submit.Finished); // before the service answers
        // One frame lets the leaderboard service answer, so the posted score shows in the
        // standings.
        EngineHost.Step();
        Assert.Equal("1. me 1000", Standings().Single().ToString());
        listen.OnExit(); // the state left: later scores are not its own
        Var("CurrentScore", 5);
        // Dispatching 5 after exit leaves listen.score at 1000, which shows the listener dropped
        // out.
        Run(new LeaderboardScoreDispatcherTask());
        Assert.Equal(1000, listen.score.Value);
    }

    [Theory, InlineData(false, false), InlineData(true, false), InlineData(true, true)]
    public void SubmitTaskSendsTheScoreAndWaitsWhenAskedButNotOnTheWootApk(bool wait, bool woot)
    {
        if (woot) SubscriptionSettings.Instance.APK = SubscriptionAPKType.WOOT;
        SignIn();
        Var("HighScore", 750);
        var task = new GooglePlaySubmitScoreTask { worldVariableScoreName = "HighScore", waitForResult = wait };
        // Only a wait request on a non-WOOT APK returns Running; with WOOT the task succeeds at
        // once even when asked to wait.
        Assert.Equal(wait && !woot ? Status.Running : Status.Success, Run(task));
        EngineHost.Step();
        Assert.Equal(Status.Success, task.status);
        // The WOOT build posts no score, so the standings stay empty; the other cases hold the
        // single 750 entry.
        Assert.Equal(woot ? 0 : 1, Standings().Count);
    }

    static TextMeshProUGUI Text(GameObject row, string name)
    {
        // Each text sits on its own child with a RectTransform, parented without keeping world
        // position so it lays out inside the row.
        var text = new GameObject(name, typeof(RectTransform)).AddComponent<TextMeshProUGUI>();
        text.transform.SetParent(row.transform, false);
        return text;
    }

    // The leaderboard screen as the scene holds it: a row prefab (texts, panel, colours) and the list fetching on Start.
    static LeaderboardScrollRect Screen(bool myStanding, params (string id, long score)[] scores)
    {
        SignIn();
        // Names are the upper-cased id, except my own entry, which shows as Me.
        foreach (var s in scores) Gp.PostScore(Board, s.id, s.id == "me" ? "Me" : s.id.ToUpper(), s.score);
        var row = new GameObject("Row", typeof(RectTransform));
        var item = row.AddComponent<LeaderboardItem>();
        item.rankText = Text(row, "Rank"); item.nameText = Text(row, "Name"); item.scoreText = Text(row, "Score");
        item.panelImage = row.AddComponent<Image>();
        // The colour fields are set by name through EngineHost, since the test assigns them from
        // outside the component.
        foreach (var f in new (string, Color)[] { ("oddPanelColor", OddPanel), ("evenPanelColor", EvenPanel), ("mineTextColor", Mine), ("otherTextColor", Other) })
            EngineHost.Set(item, f.Item1, f.Item2);
        EngineHost.MarkPrefab(row);
        var go = new GameObject("Leaderboard", typeof(RectTransform));
        // Components added to an inactive object don't initialise until it is activated, so the
        // prefab and fetch parameters are filled in before the list fetches on start.
        go.SetActive(false);
        var list = go.AddComponent<LeaderboardScrollRect>();
        list.isMyStanding = myStanding;
        var p = list.Parameters;
        p.itemPrefab = (RectTransform)row.transform; p.preFetchedItemsCount = 10; p.isFetchOnStart = true;
        go.SetActive(true);
        return list;
    }

    static LeaderboardItem Row(LeaderboardScrollRect list, int i) { return list.GetItemViewsHolderIfVisible(i).leaderboardItem; }
    static string Rows(LeaderboardScrollRect list)
    {
        // Joins rank, name and score of every item with spaces, and rows with ' | ', e.g. 1 ANN
        // 500 | 2 Me 400.
        return string.Join(" | ", Enumerable.Range(0, list.GetItemsCount()).Select(i => Row(list, i)).Select(r => $"{r.rankText.text} {r.nameText.text} {r.scoreText.text}"));
    }

    [Fact]
    public void LeaderboardShowsMyStandingThenTheTopScoresLoadingEachQueryOnce()
    {
        var list = Screen(true, ("ann", 500), ("me", 400), ("bob", 300));
        EngineHost.Run(1f);
        Assert.Equal("1 ANN 500 | 2 Me 400 | 3 BOB 300", Rows(list));
        var (other, mine) = (Row(list, 0), Row(list, 1));
        // Panel colour follows the row index, not the rank: index 0 is even and index 1 odd, while
        // the text colour marks only my entry.
        Assert.Equal((Other, Other, EvenPanel), (other.rankText.color, other.nameText.color, other.panelImage.color));
        Assert.Equal((Mine, Mine, OddPanel), (mine.rankText.color, mine.nameText.color, mine.panelImage.color));
        // With my standing shown, the list scrolls to my row, index 1.
        Assert.Equal(1, list.ScrolledToItemIndex);
        Gp.PostScore(Board, "cat", "CAT", 900);
        list.ChangeLeaderboardQuery(false);
        EngineHost.Run(1f);
        // The top-scores query reloads and picks up CAT, which pushes my row and the scroll to
        // index 2.
        Assert.Equal("1 CAT 900 | 2 ANN 500 | 3 Me 400 | 4 BOB 300", Rows(list));
        Assert.Equal(2, list.ScrolledToItemIndex);
        list.ChangeLeaderboardQuery(true); // repainted at once from the first load
        Assert.Equal("1 ANN 500 | 2 Me 400 | 3 BOB 300", Rows(list));
    }

    [Fact]
    public void MyUnrankedEntryComesLastWithDashes()
    {
        var list = Screen(true, ("ann", 500), ("bob", 300));
        EngineHost.Run(1f);
        // Without a rank, my entry is appended after the ranked rows with dashes for rank and
        // score, and the scroll lands on it at index 2.
        Assert.Equal("1 ANN 500 | 2 BOB 300 | -- Me --", Rows(list));
        Assert.Equal(2, list.ScrolledToItemIndex);
    }

    [Fact]
    public void FailedLoadShowsNoRowsAndTheNextQuerySwitchLoads()
    {
        // Offline makes the first fetch fail, which leaves an empty list.
        Gp.offline = true;
        var list = Screen(false, ("ann", 500));
        EngineHost.Run(1f);
        Assert.Equal(0, list.GetItemsCount());
        Gp.offline = false;
        // Switching the query after coming back online fetches again instead of reusing the failed
        // load; my unranked entry is appended with dashes.
        list.ChangeLeaderboardQuery(true);
        EngineHost.Run(1f);
        Assert.Equal("1 ANN 500 | -- Me --", Rows(list));
    }

    [Fact]
    public void AnalyticsStartsAndTheLoggerSendsEachEventWithItsParameters()
    {
        Make<FirebaseAnalyticsInitializer>();
        var log = Make<FirebaseEventLogger>();
        // One frame lets the initializer start analytics before any event is logged.
        EngineHost.Step();
        Assert.True(Analytics.IsInitialized);
        // The mission events send the current level name as their Mission parameter.
        MadLevel.currentLevelName = "Mission 2";
        log.LogMysteryBox(); log.LogShop(); log.LogMissionReplayed(); log.LogPowerupUsed("Bomb");
        log.LogNormalCratePurchase(); log.LogRareCratePurchase(); log.LogLegendaryCratePurchase();
        log.LogRealWorldPrize(); log.LogInGamePrize();
        Assert.Equal(new[] { "Mystery Box", "Shop", "Mission Replayed Mission=Mission 2", "Powerup Used Powerup=Bomb Mission=Mission 2",
            "Normal Crate Purchase", "Rare Crate Purchase", "Legendary Crate Purchase", "Real World Prize", "In-Game Prize" }, Logged());
    }

    [Fact]
    public void AnalyticsTasksTimeTheMissionAndReportItsEnd()
    {
        var timer = Make<GameplayTimer>();
        var log = Make<FirebaseEventLogger>();
        EngineHost.Step();
        MadLevel.currentLevelName = "Mission 3";
        Var("RescuedHostages", 4); Var("CurrentScore", 1200); Var("CoinsCollected", 35);
        Run(new StartGameplayTimer { timer = timer });
        Run(new LogMissionPlayed { eventLogger = log });
        // 3.1 seconds run between start and end, and the logged lengths read 3, whole seconds.
        EngineHost.Run(3.1f);
        Run(new LogMissionFailed { eventLogger = log, gameplayTimer = timer });
        Run(new LogAnalyticsEndEvents { eventLogger = log, gameplayTimer = timer });
        Run(new StopGameplayTimer { timer = timer });
        EngineHost.Run(2f);
        Assert.Equal(0, timer.gameLength); // cleared and no longer counting
        // The end events report the gameplay time, then the rescued, score and coin world
        // variables, each under Value.
        Assert.Equal(new[] { "Mission Played Mission=Mission 3", "Mission Failed Mission=Mission 3 Game Length=3", "Gameplay Time Seconds=3",
            "Rescued Hostages Value=4", "Score Value=1200", "Coins Collected Value=35" }, Logged());
    }

    // The store's catalog: two consumables and two skins.
    static InventoryView Inventory()
    {
        var iap = Make<IAPManager>();
        // Group names become the keys of the selected section on export and decide where imported
        // selections go.
        iap.IAPs.Add(new IAPGroup { name = "Items", items = { new IAPObject { id = "bomb" }, new IAPObject { id = "shield" } } });
        iap.IAPs.Add(new IAPGroup { name = "Skins", items = { new IAPObject { id = "red" }, new IAPObject { id = "blue" } } });
        return Make<InventoryView>();
    }

    [Fact]
    public void ExportWritesTheStoreUnderItsShortNames()
    {
        var view = Inventory();
        DBManager.SetPlayerData("bomb", new JSONData(3));
        DBManager.SetPlayerData("level", new JSONData("7")); // not in the catalog: not exported
        DBManager.SetToPurchased("red"); DBManager.SetToSelected("red", true); DBManager.SetFunds("coins", 250);
        view.ExportDebug();
        // Short keys: c holds the player data of catalog items as strings, p the purchased ids, s
        // the selected ids under their catalog group, and x the funds.
        Assert.Equal("{\"c\":{\"bomb\":\"3\"},\"p\":[\"red\"],\"s\":{\"Skins\":[\"red\"]},\"x\":{\"coins\":250}}",
            EngineHost.Get<string>(view, "debugExportString"));
    }

    [Fact]
    public void ImportAddsToTheStoreWithoutRemoving()
    {
        var view = Inventory();
        DBManager.SetPlayerData("shield", new JSONData(1));
        DBManager.SetToPurchased("blue"); DBManager.SetFunds("gems", 5); DBManager.SetFunds("coins", 10);
        // The payload sets bomb and red, selects red under a group named any, and sets coins to
        // 250.
        view.Import("{\"c\":{\"bomb\":\"3\"},\"p\":[\"red\"],\"s\":{\"any\":[\"red\"]},\"x\":{\"coins\":250}}");
        Assert.Equal(("3", "1"), ((string)DBManager.GetPlayerData("bomb"), (string)DBManager.GetPlayerData("shield")));
        // Purchases merge: blue stays and red is added.
        Assert.Equal(new[] { "blue", "red" }, DBManager.GetAllPurchased());
        Assert.Equal(new[] { "red" }, DBManager.GetAllSelected()["Skins"]); // the catalog's group, not the payload's
        // Funds in the payload replace the stored amount, so 10 becomes 250, not 260; gems, absent
        // from the payload, keep 5.
        Assert.Equal((250, 5), (DBManager.GetFunds("coins"), DBManager.GetFunds("gems")));
    }

    [Fact]
    public void SubscriptionButtonsReachTheServiceOnlyWhenRegisteredAndLogItsError()
    {
        // With both keys set, the player counts as registered while either one is present.
        PlayerPrefs.SetString(SubscriptionProfile.MobileNumberKey, "0917");
        PlayerPrefs.SetString(SubscriptionProfile.FacebookIdKey, "fb1");
        var demo = Make<SubscriptionDemo>();
        var output = new StringWriter();
        TextWriter console = Console.Out;
        // Console output is captured to read the failure messages and restored in finally, so
        // later tests write to the real console even if a call throws.
        Console.SetOut(output);
        try
        {
            demo.Subscribe(); demo.Unsubscribe();
            demo.ClearMobileNumber(); demo.Subscribe(); // still registered through Facebook
            demo.ClearFacebook(); demo.Subscribe(); demo.Unsubscribe();
            // One frame delivers the service answers, whose failures print the messages checked
            // below.
            EngineHost.Step();
        }
        finally { Console.SetOut(console); }
        // After both keys are cleared, the last subscribe and unsubscribe never reach the service
        // and print nothing.
        Assert.Equal(new[] { "Subscribe", "Unsubscribe", "Subscribe" }, SubscriptionClientAPI.Requests);
        Assert.Equal(new[] { "Subscribe Failed", "Un-Subscribe Failed", "Subscribe Failed" }, output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries));
        demo.SetDailyReward();
        Assert.Equal(7, PlayerPrefs.GetInt(SubscriptionProfile.DailyRewardKey));
    }
}
