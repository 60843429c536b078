/*
 * Tests gacha rewards, actor-item levelling, equipping, powerups, the pause screen, purchase
 * logging and small UI helpers, each built from bare components in a freshly reset engine. Actor
 * items come from ActorPrefab, whose class levels at 0, 2 and 5 XP with level 3 the maximum.
 * Reward wires a one-item database, the actor manager and a single player before returning a
 * reward screen. Text is checked through FormattedText wrappers on TextMeshProUGUI objects, world
 * variables through Var, and funds and player data through DBManager. Time moves only through
 * EngineHost.Run and Step.
 */
using System.Collections.Generic;
using System.Linq;
using com.ootii.Messages;
using DarkTonic.CoreGameKit;
using Devdog.InventoryPro;
using Gacha;
using GarleLin;
using MadLevelManager;
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Gameflow;
using PathologicalGames;
using plyGame;
using Probinsyano2;
using SA.AndroidNative.Firebase;
using Shop;
using SimpleJSON;
using SIS;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests;

/// <summary>
/// Holds no state of its own; the base class resets the engine around each test.
/// </summary>
public class GachaTests : EngineTest
{
    /// <summary>
    /// Sets each named member through EngineHost.Set and returns the component for inline use.
    /// </summary>
    static T Fill<T>(T c, params (string f, object v)[] fields) { foreach (var x in fields) EngineHost.Set(c, x.f, x.v); return c; }
    static InGameWorldVariable Var(string name) => WorldVariableTracker.GetWorldVariable(name);
    static TextMeshProUGUI Text(string text = "") { var t = Make<TextMeshProUGUI>(); t.text = text; return t; }
    /// <summary>
    /// The FormattedText sits on a fresh TextMeshProUGUI, so a format such as x{0} shows x2 for 2,
    /// and tests read the result through Shown.
    /// </summary>
    static FormattedText Format(string format, Transform parent = null)
    {
        var t = Text(); t.transform.SetParent(parent);
        return Fill(t.gameObject.AddComponent<FormattedText>(), ("format", format));
    }
    /// <summary>
    /// Reads a private member by name.
    /// </summary>
    static T Get<T>(object o, string field) => EngineHost.Get<T>(o, field);
    static GameObject Go() => new GameObject();
    static T Asset<T>() where T : ScriptableObject => ScriptableObject.CreateInstance<T>();
    static List<T> L<T>(params T[] items) => items.ToList();
    static string Shown(Component c) => c.GetComponent<TextMeshProUGUI>().text;

    // An actor with "xp" and the given attributes (a level each 100 XP by default).
    static Actor NewActor(string name, float xp, params (string ident, float value)[] attributes)
    {
        var cls = Make<ActorClass>(name);
        // xp goes in first, so every actor has an XP attribute even when no other attributes are
        // given.
        cls.attributes.Add(new ActorAttribute("xp", xp));
        foreach (var a in attributes) cls.attributes.Add(new ActorAttribute(a.ident, a.value) { def = { sprites = new[] { new Sprite() } } });
        return cls.gameObject.AddComponent<Actor>();
    }

    // The actor prefab of an item: levels at 0, 2 and 5 XP, level 3 the max.
    static Actor ActorPrefab(string name, float xp, params (string, float)[] attributes)
    {
        var cls = NewActor(name, xp, attributes).GetComponent<ActorClass>();
        (cls.levelXP, cls.maxLevel) = (L(0, 2, 5), 3);
        // Marked as a prefab so that the manager works on its own copy, found later through
        // ActorItemManager.instance.
        return EngineHost.MarkPrefab(cls.gameObject).GetComponent<Actor>();
    }

    static ActorItemManager Actors(params Actor[] prefabs) => Fill(Make<ActorItemManager>(), ("actorPrefabs", prefabs.ToList()));
    static void Database(params InventoryItemBase[] items) => Make<ItemManager>().sceneItemDatabase.items = items;
    static UpgradeableItem Item(string name, uint id) { var item = Make<UpgradeableItem>(name); item.ID = id; return item; }

    // A character: inventory and one equipment slot (holding the item given).
    static InventoryPlayer Player(string name, InventoryItemBase equipped = null)
    {
        var p = Make<InventoryPlayer>(name);
        (p.inventory, p.characterUI) = (p.gameObject.AddComponent<InventoryUI>(), p.gameObject.AddComponent<CharacterUI>());
        (p.characterUI.collectionName, p.characterUI.equippableSlots) = (name, new[] { Make<EquippableSlot>() });
        // A null item leaves the slot empty.
        p.characterUI.equippableSlots[0].slot.item = equipped;
        return p;
    }

    static PlayerInventoryManager Players(params InventoryPlayer[] players)
    {
        // The first player becomes the current one, and the list keeps the given order, so
        // Switch(1) selects the second.
        Make<InventoryPlayerManager>().currentPlayer = players[0];
        return Fill(Make<PlayerInventoryManager>(), ("playerInventories", players.ToList()));
    }

    // The reward screen of item "Pistol" (id 7 in the database), its actor at the given XP.
    static ActorItemRewardUI Reward(float xp, out InventoryPlayer player)
    {
        Database(Item("Pistol", 7));
        Actors(ActorPrefab("Pistol", xp));
        Players(player = Player("Hero"));
        // The new-item marker, the x{0} amount text and the 0.1 s experience delay are what the
        // reward tests check.
        return Fill(Make<ActorItemRewardUI>(), ("newItem", new GameObject("New", typeof(RectTransform)).transform),
            ("amountText", Format("x{0}")), ("actorItem", Make<ActorItem>()), ("updateExperienceDelay", 0.1f));
    }

    [Fact]
    public void NewItemRewardJoinsTheInventoryAndGainsXpPointByPoint()
    {
        var reward = Reward(0f, out var player);
        string updated = null;
        MessageDispatcher.AddListener("ACTOR_ITEM_UPDATED", m => updated = (string)m.Data);
        reward.Repaint("Pistol", 3);
        // A first pull adds the item once, under database id 7, and shows the new-item marker.
        Assert.Equal(7u, Assert.Single(player.inventory.items).ID);
        Assert.True(Get<RectTransform>(reward, "newItem").gameObject.activeSelf);
        reward.StartAnimation();
        EngineHost.Run(0.7f);
        var pistol = ActorItemManager.instance.Find("Pistol").actorClass;
        // At 0.7 s only one point has been added, and no update message has been sent yet.
        Assert.Equal(1f, pistol.XP.Value);
        Assert.Null(updated);
        EngineHost.Run(2f);
        // Three points in all reach the level-2 threshold at 2 XP but not the one at 5, and only
        // then is ACTOR_ITEM_UPDATED sent with the item name.
        Assert.Equal((3f, 2, "Pistol"), (pistol.XP.Value, pistol.currLevel, updated));
        Assert.Equal(3f, PlayerPrefs.GetFloat("plyGame.Pistol.xp")); // saved
        reward.Repaint("Pistol", 2); // pulled again while held: the card shows the amount
        Assert.Equal("x2", Get<FormattedText>(reward, "amountText").GetComponent<TextMeshProUGUI>().text);
    }

    [Fact]
    public void RewardXpStopsAtMaxLevel()
    {
        // Starting at 4 XP, adding 5 would give 9, but XP stops at 5, the threshold of max level
        // 3.
        var reward = Reward(4f, out _);
        reward.Repaint("Pistol", 5);
        reward.StartAnimation();
        EngineHost.Run(5f);
        Assert.Equal(5f, ActorItemManager.instance.Find("Pistol").actorClass.XP.Value);
    }

    [Theory]
    [InlineData(3f, "2", "1/3")]   // 1 XP into level 2, which spans 2 to 5
    [InlineData(7f, "MAX", "3/3")] // max level: shown full
    public void ActorItemShowsLevelAndXpWithinLevelOnArmoryBar(float xp, string level, string exp)
    {
        Database(Item("Pistol", 7));
        Actors(ActorPrefab("Pistol", xp));
        // Level and experience have their own formats, and max level shows the given string
        // instead of a number.
        var item = Fill(Make<ActorItem>(), ("level", Format("{0}")), ("experience", Format("{0}/{1}")), ("maxLevelString", "MAX"));
        var armory = Make<ArmoryBarHandler>();
        (armory.actorItem, armory.thisStatusBar) = (item, Make<UltimateStatusBar>());
        // The item's bar event feeds the armory bar, which must show the same numbers as the text.
        item.OnBarUpdate.AddListener(armory.UpdateBar);
        item.Repaint("Pistol");
        EngineHost.Run(0.2f);
        var bar = armory.thisStatusBar;
        Assert.Equal((level, exp, exp), (Shown(Get<FormattedText>(item, "level")),
            Shown(Get<FormattedText>(item, "experience")), bar.currentValue + "/" + bar.maxValue));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void CurrencyRewardAddsToFundsAtOnceOrByAnimation(bool animate)
    {
        // Funds start at 100, and the reward adds 50.
        DBManager.SetFunds("gems", 100);
        var shown = Text();
        var ui = Fill(Make<CurrencyRewardUI>(), ("isAnimate", animate), ("currentAmountText", shown));
        int finished = 0;
        ui.OnFinished.AddListener(() => finished++);
        // The listener does what the end of the counter tween does: it commits the new total.
        ui.OnIncreaseCurrencyEvent.AddListener((from, to) => ui.SetFunds(to)); // as the counter tween ends
        ui.Repaint("gems", 50);
        // Without animation, Repaint commits the funds at once; with it, they wait for
        // StartAnimation.
        Assert.Equal(animate ? 100 : 150, DBManager.GetFunds("gems"));
        if (animate) ui.StartAnimation();
        // Both ways end at 150 with the text updated, but only the instant path has raised
        // OnFinished by now.
        Assert.Equal((150, "150", animate ? 0 : 1), (DBManager.GetFunds("gems"), shown.text, finished));
    }

    [Fact]
    public void OddsTableListsRaritiesByChanceInTheirColours()
    {
        DropTableEntry Odds(string chance, string rarity, Color c)
        {
            var (r, t) = (Asset<ItemRarity>(), Asset<DropTable>());
            (t.rarity, r.name, r.color) = (r, rarity, c);
            return new DropTableEntry { chance = chance, dropTable = t };
        }
        var machine = Asset<GachaMachineData>();
        (machine.id, machine.dropTables) = ("crate", L(Odds("25%", "Rare", new Color(0f, 0f, 1f)), Odds("70%", "Common", Color.white), Odds("5", "Epic", Color.red)));
        Fill(Make<GachaMachineManager>(), ("machines", L(machine)));
        var row = EngineHost.MarkPrefab(new GameObject("Row", typeof(GachaRarityRow), typeof(TextMeshProUGUI), typeof(FormattedText)));
        // Each row shows the chance, then the rarity name in its colour as an <#RRGGBBAA> tag.
        Fill(row.GetComponent<FormattedText>(), ("format", "{0} {1}"));
        Fill(row.GetComponent<GachaRarityRow>(), ("entry", row.GetComponent<FormattedText>()));
        var viewport = new GameObject("Viewport", typeof(RectTransform)).transform;
        var rows = Fill(Make<GachaRarityRowSpawner>(), ("prefab", row.GetComponent<GachaRarityRow>()), ("viewport", viewport));
        var setter = Fill(Make<GachaMachineSetter>(), ("gachaMachineId", "crate"));
        // Setting the machine hands it to the row spawner through OnSet.
        setter.OnSet.AddListener(rows.Init);
        setter.Set();
        // Rows run from highest chance to lowest: 70%, then 25%, then 5.
        Assert.Equal(new[] { "70% <#FFFFFFFF>Common", "25% <#0000FFFF>Rare", "5 <#FF0000FF>Epic" }, viewport.Cast<Transform>().Select(Shown));
    }

    [Fact]
    public void AttributeListShowsTheItemsAttributesInPooledRows()
    {
        Actors(ActorPrefab("Pistol", 0f, ("Damage", 5f), ("Health", 40f))).Load("Pistol");
        // Load makes the actor, and the step lets it settle before rows are built from it.
        EngineHost.Step();
        var row = new GameObject("Row", typeof(ActorAttributeRow), typeof(Image));
        Fill(row.GetComponent<ActorAttributeRow>(), ("name", Format("{0}", row.transform)), ("amount", Format("+{0}", row.transform)), ("icon", row.GetComponent<Image>()));
        EngineHost.MarkPrefab(row);
        var list = Fill(Make<ActorAttributeRowSpawner>(), ("pool", Make<SpawnPool>("RowsPool")), ("prefab", row.GetComponent<ActorAttributeRow>()),
            ("excludedAttributes", L("xp")));
        list.Repaint("Pistol");
        // Rows left over from the first Repaint are inactive and so missing from
        // GetComponentsInChildren, leaving one name and amount pair per attribute.
        list.Repaint("Pistol"); // despawns the rows shown first
        Assert.Equal(new[] { "Damage", "+5", "Health", "+40" }, list.GetComponentsInChildren<TextMeshProUGUI>().Select(x => x.text));
    }

    [Fact]
    public void EquipperPutsSlotItemOnCharacterSwitchedTo()
    {
        InventoryPlayer hero = Player("Hero"), heroine = Player("Heroine");
        // The heroine is now current, so she receives the item added next.
        Players(hero, heroine).Switch(1);
        var ring = Item("Ring", 3);
        InventoryManager.AddItem(ring); // to the current character
        var equipper = Make<InventoryItemEquipper>();
        (equipper.itemSlot = Make<UpgradeableItemCollectionSlot>()).item = ring;
        equipper.Equip();
        // Equipping moves the ring from her inventory into her slot and leaves the hero untouched.
        Assert.Same(ring, heroine.characterUI.equippableSlots[0].slot.item);
        Assert.Empty(heroine.inventory.items);
        Assert.Null(hero.characterUI.equippableSlots[0].slot.item);
    }

    [Fact]
    public void EquippedItemBonusesAreRebuiltOnTheCharacter()
    {
        Actors(ActorPrefab("Pistol", 40f, ("damage", 5.7f)));
        // The slot holds a copy named Pistol(Clone), which is still expected to match the Pistol
        // actor.
        Players(Player("Hero", Item("Pistol(Clone)", 7))); // an inventory copy
        var hero = NewActor("Hero", 0f, ("damage", 10f)).GetComponent<ActorClass>();
        hero.GetAttribute("damage").SetSimpleBonus(50); // left from an earlier build
        Fill(Make<EquippedItemStatInit>(), ("actor", hero.GetComponent<Actor>()), ("excludeAttributes", L("xp")));
        int inited = 0;
        MessageDispatcher.AddListener("EquippedItemStatInited", _ => inited++);
        EngineHost.Run(0.3f);
        // The stale bonus of 50 is dropped and the pistol's 5.7 adds as 5, giving 10 + 5 = 15; xp
        // is excluded, so the hero's stays 0 despite the pistol's 40, and one
        // EquippedItemStatInited message is sent.
        Assert.Equal((15f, 0f, 1), (hero.GetAttribute("damage").Value, hero.XP.Value, inited));
    }

    [Fact]
    public void AccessoryBonusesGoIntoWorldVariables()
    {
        MadLevel.currentLevelName = "Mission1";
        Actors(ActorPrefab("Ring", 0f, ("powerupDropRate", 5f), ("ammo", 10f)));
        Players(Player("Hero", Item("Ring", 3)));
        // The handler reads the player whose character UI is named Hero.
        var accessories = Fill(Make<AccessoriesHandler>(), ("characterUIName", "Hero"));
        int finished = 0;
        Get<UnityEvent>(accessories, "OnInitializeFinished").AddListener(() => finished++);
        accessories.InitializeAccessories();
        EngineHost.Run(0.3f);
        // powerupDropRate goes to BonusPowerupChance and ammo to BonusMaxAmmo, and the finished
        // event fires once.
        Assert.Equal((5f, 10f, 1), (Var("BonusPowerupChance").CurrentFloatValue, Var("BonusMaxAmmo").CurrentFloatValue, finished));
    }

    [Theory]
    [InlineData(3, 130, 1, 0)] // 30 coins, the third rank's reward
    [InlineData(5, 100, 0, 1)]
    public void RankUpGivesCoinsExceptEveryFifthRankGivesHp(int rank, int coins, int coinRewards, int hpRewards)
    {
        DBManager.SetFunds("coins", 100);
        Var("Coins").CurrentIntValue = 100;
        // The actor tagged PlyData gets (rank - 1) * 100 XP, which puts rank 3 at 200.
        NewActor("PlyData", (rank - 1) * 100f).tag = "PlyData";
        EngineHost.Step();
        var rewards = Asset<RankRewardData>();
        rewards.coinRewards = L(10, 20, 30, 40, 50);
        var rankUp = Fill(Make<RankUpHandler>(), ("coinRewards", rewards), ("coinsText", Go()), ("hpText", Go()), ("counterText", Text()));
        int coinAnimations = 0, hp = 0;
        Get<UnityEvent>(rankUp, "OnAnimationStart").AddListener(() => coinAnimations++);
        Get<UnityEvent>(rankUp, "OnHPReward").AddListener(() => hp++);
        EngineHost.Step();
        rankUp.UpdateText();
        // A rank of 3 adds rewards[2], 30, to both the funds and the Coins variable; rank 5 gives
        // the HP reward instead and leaves coins at 100.
        Assert.Equal((coins, coins, coinRewards, hpRewards), (DBManager.GetFunds("coins"), Var("Coins").CurrentIntValue, coinAnimations, hp));
    }

    [Fact]
    public void PlayerStartsAtFullHealthFromTheHpAttribute()
    {
        var (killable, bar) = (Make<Killable>(), Make<EnergyBar>());
        Fill(Make<PlayerHealthLoader>(), ("actor", NewActor("Player", 0f, ("hp", 7.9f))), ("killable", killable), ("bar", bar)).SetPlayerHealth();
        EngineHost.Run(0.1f);
        // An hp of 7.9 becomes 7 for the killable's maximum and current points and for the bar.
        Assert.Equal((7, 7, 7, 7), (killable.hitPoints.Value, killable.currentHitPoints, bar.valueMax, bar.valueCurrent));
    }

    [Fact]
    public void PowerupCountsComeFromStoreAndFirstAidWaitsOutItsCooldown()
    {
        MadLevel.currentLevelName = "Mission1";
        DBManager.SetPlayerData("firstaid", new JSONData(2));
        var player = Make<Killable>("Player");
        (player.tag, player.hitPoints.Value) = ("Player", 10);
        var data = Asset<PowerupsData>();
        data.firstAidCooldown = 2;
        List<T> Four<T>() where T : Component => Enumerable.Range(0, 4).Select(_ => Make<T>()).ToList();
        var (buttons, counters) = (Four<Button>(), Four<TextMeshProUGUI>());
        var panel = Fill(Make<PowerupsDisplayHandler>(), ("powerupsData", data), ("powerupsButtons", buttons), ("powerupsCounters", counters),
            ("powerupsTimers", Four<Image>()), ("itemsID", L("firstaid", "armor", "combo", "grenade")), ("showPosition", Go()));
        var use = Fill(Make<PowerupsHandler>(), ("powerupsDisplayHandler", panel));
        EngineHost.Step();
        // Two first aids are stored, so the first counter shows 2.
        Assert.Equal("2", counters[0].text);
        Assert.False(buttons[1].interactable || counters[1].enabled); // none stored
        // Drops the player to 3 points, then sends a pickup; the return value shows whether it
        // healed back up to 10.
        int Pickup() { player.currentHitPoints = 3; MessageDispatcher.SendMessageData(MessageEvents.POWERUP_ACTIVATED, 1); return player.currentHitPoints; }
        Assert.Equal(10, Pickup());
        // The second pickup comes within the 2 s cooldown, so no healing is applied.
        Assert.Equal(3, Pickup()); // the first started the cooldown
        EngineHost.Run(2.1f);
        Assert.Equal(10, Pickup());
        EngineHost.Run(2.1f);
        panel.UpdateFirstAidButton(); // the button spends one
        // The button spends one of the two stored, and it stays off during the new cooldown.
        Assert.Equal((1, "1", false), (DBManager.GetPlayerData("firstaid").AsInt, counters[0].text, buttons[0].interactable));
        EngineHost.Run(2.1f);
        use.UseFirstAid(); panel.UpdateFirstAidButton(); // the last one, as the button is wired
        EngineHost.Run(2.1f);
        // With none left, the button stays off even after the cooldown ends.
        Assert.Equal((0, false), (DBManager.GetPlayerData("firstaid").AsInt, buttons[0].interactable)); // stays off
        MadLevel.currentLevelName = "Tutorial"; // its one grenade is lent; the stored ones stay
        DBManager.SetPlayerData("grenade", new JSONData(4));
        var lent = Fill(Make<PowerupsDisplayHandler>(), ("powerupsData", data), ("powerupsButtons", Four<Button>()), ("powerupsCounters", Four<TextMeshProUGUI>()),
            ("powerupsTimers", Four<Image>()), ("itemsID", L("firstaid", "armor", "combo", "grenade")), ("showPosition", Go()));
        EngineHost.Step();
        lent.UpdateGrenadeButton();
        // In the tutorial, the grenade used comes from the lent one, so the four stored are
        // untouched.
        Assert.Equal(4, DBManager.GetPlayerData("grenade").AsInt);
    }

    [Fact]
    public void PauseScreenShowsMissionScoreAndMedalTargets()
    {
        MadLevel.currentLevelName = "Mission1";
        // SilverScore is never set, so the silver text shows 0.
        foreach (var (key, value) in new[] { ("MedalAchieved", 2), ("BronzeScore", 100), ("BronzeHostage", 1), ("SilverHostage", 2), ("GoldScore", 300), ("GoldHostage", 3) })
            MadLevelProfile.SetLevelInteger("Mission1", key, value);
        (Var("RescuedHostages").CurrentIntValue, Var("CurrentScore").CurrentIntValue) = (4, 250);
        List<GameObject> Three() => Enumerable.Range(0, 3).Select(_ => Go()).ToList();
        var medals = Three();
        var texts = new[] { "bronze", "silver", "gold" }.Select(t => Text(t)).ToList();
        var pause = CombatScene.Load<PauseDisplayHandler>("Pause", ("missionText", Text()), ("hostageText", Text()), ("scoreText", Text()), ("medals", medals),
            ("emptyMedals", Three()), ("medalsTexts", texts), ("tutorialObjects", Go()), ("turorialStamp", Go()));
        EngineHost.Step();
        // Medal texts give the score on the first line and the hostage count below it, with
        // Hostage made plural above one.
        Assert.Equal(new[] { "Mission1", "4", "250", "100\n1 Hostage", "0\n2 Hostages", "300\n3 Hostages" },
            new[] { "missionText", "hostageText", "scoreText" }.Select(f => Get<TextMeshProUGUI>(pause, f).text).Concat(texts.Select(t => t.text)));
        // MedalAchieved 2 turns on the first two medals.
        Assert.Equal(new[] { true, true, false }, medals.Select(m => m.activeSelf));
        pause.gameObject.SetActive(false); // resumed, then paused again
        (Var("RescuedHostages").CurrentIntValue, Var("CurrentScore").CurrentIntValue) = (5, 420);
        pause.gameObject.SetActive(true);
        // Reactivating the screen refreshes the hostage and score texts, while the medal texts
        // stay as they were.
        Assert.Equal(("5", "420", "100\n1 Hostage"), (Get<TextMeshProUGUI>(pause, "hostageText").text, Get<TextMeshProUGUI>(pause, "scoreText").text, texts[0].text));
    }

    [Fact]
    public void CratePurchasesOfShopGroupAreLoggedOthersIgnored()
    {
        var iap = Make<IAPManager>();
        iap.IAPs.Add(new IAPGroup { name = "crates", items = { new IAPObject { id = "normal" }, new IAPObject { id = "rare" } } });
        iap.IAPs.Add(new IAPGroup { name = "premium", items = { new IAPObject { id = "legend" } } });
        var crates = Fill(Make<CratePurchasedHandler>(), ("normalCrateId", "normal"), ("rareCrateId", "rare"),
            ("legendaryCrateId", "legend"), ("fbLogger", Make<FirebaseEventLogger>()));
        Fill(Make<ShopItemPurchaseListener>(), ("groupName", "crates")).OnPurchaseSucceeded.AddListener(crates.HandleCratePurchased);
        // legend matches legendaryCrateId but sits in the premium group, which the listener
        // ignores.
        foreach (var id in new[] { "rare", "legend", "normal" }) IAPManager.RaisePurchaseSucceeded(id);
        // Only purchases from the crates group are logged, in the order they arrived.
        Assert.Equal(new[] { "Rare Crate Purchase", "Normal Crate Purchase" }, Analytics.Events.Select(e => e.Name));
    }

    [Fact]
    public void SaveCollectedCoinsAddsCoinsAndBonusToFunds()
    {
        (Var("Coins").CurrentIntValue, Var("CoinsCollected").CurrentIntValue, Var("BonusFinalStars").CurrentIntValue) = (100, 20, 5);
        var bb = Make<Blackboard>();
        Assert.Equal(Status.Success, new SaveCollectedCoins().ExecuteAction(bb.transform, bb));
        // The total is 100 + 20 + 5 = 125, written to the Coins variable and to the funds alike.
        Assert.Equal((125, 125), (Var("Coins").CurrentIntValue, DBManager.GetFunds("coins")));
    }

    [Fact]
    public void ItemOptionIsSpawnedUnderTheSpawnerAndDespawned()
    {
        Make<SpawnPool>("OptionsPool");
        // The pool object is named OptionsPool, and the spawner refers to it as Options.
        var spawner = Fill(Make<ItemOptionSpawner>(), ("spawnPool", "Options"), ("optionPrefab", EngineHost.MarkPrefab(Go()).transform));
        spawner.Spawn();
        var option = spawner.transform.GetChild(0).gameObject;
        spawner.Despawn();
        // The option was spawned as a child of the spawner and is deactivated when despawned.
        Assert.False(option.activeSelf);
    }

    [Fact]
    public void RarityImageShowsAndColoursItsImagesAndTexts()
    {
        var (image, text) = (Make<Image>(), Text());
        var look = new RarityImage { images = L(image), texts = L(text) };
        look.SetActive(false);
        // One call hides the images and the texts together.
        Assert.False(image.gameObject.activeSelf || text.gameObject.activeSelf);
        look.SetColor(Color.red);
        look.SetTextColor(Color.white);
        // Image and text colours are set separately.
        Assert.Equal((Color.red, Color.white), (image.color, text.color));
    }
}
