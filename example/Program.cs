// The host's part: builds one mission from the game's classes and plays it with EngineHost, stepping the level's graph with the game's own tasks.
using System;
using System.Collections.Generic;
using com.ootii.Messages;
using DarkTonic.CoreGameKit;
using GarleLin;
using HedgehogTeam.EasyTouch;
using MadLevelManager;
using NodeCanvas.Framework;
using NodeCanvas.StateMachines;
using NodeCanvas.Tasks.Gameflow;
using NodeCanvas.Tasks.Missions;
using NodeCanvas.Tasks.Player;
using NodeCanvas.Tasks.Sector;
using Probinsyano2;
using RootMotion.FinalIK;
using TMPro;
using UnityEngine;

/// <summary>
/// Main builds every object in code and then advances the engine by explicit steps. The static
/// helpers below only create, fill and step; they keep no state of their own apart from the HUD and
/// weapon references that Say reads.
/// </summary>
static class Program
{
    /// <summary>
    /// This one name is used as MadLevel's current level, as the mission's id and as the profile
    /// key Say reads "MedalAchieved" from, so all three have to stay equal.
    /// </summary>
    const string Level = "Mission 1";
    /// <summary>
    /// Main names these from layer 8 upward: PlayerTriggerLoader 8, EnemyHead 9, EnemyBody 10,
    /// Environment 11. The literal layers 8, 9 and 10 used for the loader and the enemy parts
    /// depend on this order.
    /// </summary>
    static readonly string[] Layers = { "PlayerTriggerLoader", "EnemyHead", "EnemyBody", "Environment" };
    /// <summary>
    /// Indexed by the integer stored as "MedalAchieved", with 0 for no medal up to 3 for gold, so
    /// the stored value has to stay within 0 to 3.
    /// </summary>
    static readonly string[] MedalNames = { "none", "bronze", "silver", "gold" };

    /// <summary>
    /// Sets each named field in the order given and returns the same component, so it can be used
    /// inside an assignment or as an argument.
    /// </summary>
    static T Fill<T>(T c, params (string, object)[] fields) { foreach (var (f, v) in fields) EngineHost.Set(c, f, v); return c; }
    /// <summary>
    /// Creates the asset and runs the filler on it before anyone else gets the reference.
    /// </summary>
    static T Asset<T>(Action<T> fill) where T : ScriptableObject { var a = ScriptableObject.CreateInstance<T>(); fill(a); return a; }
    /// <summary>
    /// Only the name is set, so the task resolves the value from the variable of that name on the
    /// blackboard it runs with.
    /// </summary>
    static BBParameter<T> P<T>(string name) => new BBParameter<T> { name = name };
    static InGameWorldVariable Var(string name) => WorldVariableTracker.GetWorldVariable(name);
    /// <summary>A new object under the parent, inactive when asked, so its fields are set before Awake as the scene loader does.</summary>
    static GameObject Obj(string name, Transform parent = null, bool active = true, float x = 0, float y = 0, float z = 0, int layer = 0)
    {
        var go = new GameObject(name) { layer = layer };
        go.SetActive(active);
        (go.transform.parent, go.transform.localPosition) = (parent, new Vector3(x, y, z));
        return go;
    }
    static TextMeshProUGUI Text(string name, string text, Transform parent = null) { var t = Obj(name, parent).AddComponent<TextMeshProUGUI>(); t.text = text; return t; }

    /// <summary>A HUD text that a world variable listener keeps up to date; raised, when given, on each change.</summary>
    static TextMeshProUGUI Hud(string variable, UnityEngine.Events.UnityAction changed = null)
    {
        // Starts from the variable's current value, so the text is correct before the first change
        // arrives.
        var text = Text(variable + "Text", Var(variable).CurrentIntValue.ToString());
        var listener = text.gameObject.AddComponent<WorldVariableListenerCustom>();
        listener.variableName = variable;
        EngineHost.Set(listener, "text", text);
        // The callback runs after the listener's own handling of the change, for example to
        // refresh the combo display.
        if (changed != null) EngineHost.Get<UnityEngine.Events.UnityEvent>(listener, "OnValueUpdated").AddListener(changed);
        return text;
    }
    /// <summary>
    /// Returns the engine clock after the run, which the results loop prints as each sample's time.
    /// </summary>
    static float Run(float seconds) { EngineHost.Run(seconds); return Time.time; }
    /// <summary>
    /// Counts its own budget in 1/30 s steps, about 300 steps for the default 10 s, rather than
    /// reading Time.time. It returns quietly when the budget runs out, so the next Say shows the
    /// state whether or not done became true.
    /// </summary>
    static void StepUntil(Func<bool> done, float seconds = 10f) { for (float t = 0; t < seconds && !done(); t += 1f / 30f) EngineHost.Step(); }
    /// <summary>
    /// Evaluates the condition with the blackboard's own transform as the agent.
    /// </summary>
    static Func<bool> Checked(ConditionTask condition, Blackboard bb) => () => condition.CheckCondition(bb.transform, bb);
    /// <summary>
    /// Starts the action and steps while its status is Running, up to StepUntil's 10 s budget. A
    /// slower task is still running when this returns.
    /// </summary>
    static void Play(ActionTask task, Component agent, IBlackboard bb) { task.ExecuteAction(agent, bb); StepUntil(() => task.status != Status.Running); }

    /// <summary>
    /// Assigned in Main before the first Say; Say reads all five of them.
    /// </summary>
    static TextMeshProUGUI scoreText, comboText, hostagesText;
    static WeaponReloader pistol; static EnergyBar bar;
    static void Say(string what)
    {
        // Prints "-" while the combo object is hidden, which means no streak is being shown.
        string combo = comboText.gameObject.activeSelf ? comboText.text : "-";
        // Read again on every line, so a medal stored by the mission check shows up immediately.
        int medal = MadLevelProfile.GetLevelInteger(Level, "MedalAchieved");
        Console.WriteLine($"{Time.time,5:0.00}s  {what,-38} score {scoreText.text,-4} combo {combo,-7} hostages {hostagesText.text}  ammo {pistol.currentAmmo,2}  health {bar.valueCurrent}/{bar.valueMax}  medal {MedalNames[medal]}");
    }

    /// <summary>An enemy prefab as the game's: Killable with its listener, damage buffer and dispatcher on the root, a Damageable on each collider part.</summary>
    static GameObject EnemyPrefab()
    {
        // Animator and FSMOwner are added when the object is constructed; the other components are
        // added below.
        var go = EngineHost.MarkPrefab(new GameObject("Enemy", typeof(Animator), typeof(FSMOwner)));
        var killable = go.AddComponent<Killable>();
        killable.hitPoints.Value = 5; // one pistol bullet (5 attack points) kills
        var bb = go.AddComponent<Blackboard>(); // the variables the wave task fills
        // Declares each variable with a null value on the enemy's blackboard.
        foreach (string v in new[] { "Weapon", "ShootBehaviour", "PointsOfInterest", "ActivePointOfInterest", "defaultWeapon", "defaultShootBehaviour" }) bb[v] = null;
        var buffer = Fill(go.AddComponent<DamageBuffer>(), ("killable", killable));
        // A hit travels Damageable, then the buffer's DealDamage, then its OnDamaged, then
        // Killable.TakeDamage.
        buffer.OnDamaged.AddListener(killable.TakeDamage);
        var dispatcher = Fill(go.AddComponent<DamageDataDispatcher>(), ("eventName", MessageEvents.ENEMY_KILLED), ("damageBuffer", buffer));
        go.AddComponent<KillableListenerCustom>().OnHealthDepleted.AddListener(dispatcher.SendDamageEvent); // the kill dispatch, wired in the prefab (persistent)
        // The head sits on layer 9 (EnemyHead) at height 1.6 with a 0.4 box, and the body on layer
        // 10 (EnemyBody) at 0.9 with a 0.9 box. Both layers are in the player's shootable mask.
        foreach (var (part, layer, y, size) in new[] { ("Head", 9, 1.6f, 0.4f), ("Body", 10, 0.9f, 0.9f) })
        {
            var p = Obj(part, go.transform, y: y, layer: layer);
            p.AddComponent<BoxCollider>().size = Vector3.one * size;
            Fill(p.AddComponent<Damageable>(), ("source", p.transform)).OnDamaged.AddListener(buffer.DealDamage);
        }
        return go;
    }

    static void Main()
    {
        EngineHost.Reset();
        MadLevel.currentLevelName = Level;
        // Produces layer 8 to layer 11 from the four names, in array order.
        for (int i = 0; i < Layers.Length; i++) LayerMask.SetLayerName(8 + i, Layers[i]);
        Var("ComboBulletsMultiplier").CurrentIntValue = 1; // the world variable's starting value in the scene
        // Spawned enemies are looked up under this object's children later on.
        new GameObject("PoolBoss").AddComponent<PoolBoss>();

        // The player: rail mover with its trigger loader, camera, touch controller, health and pistol.
        var player = Obj("Player", active: false);
        var mover = Fill(player.AddComponent<PlayerMover>(), ("speed", 5f));
        // The loader sphere is on layer 8, PlayerTriggerLoader.
        Obj("Loader", player.transform, layer: 8).AddComponent<SphereCollider>();
        // The tag lets Camera.main find this camera when taps are turned into screen points.
        Obj("Camera", player.transform, y: 1.5f, z: -1f).AddComponent<Camera>().tag = "MainCamera";
        var (pc, pbb, anim) = (player.AddComponent<PlayerController>(), player.AddComponent<Blackboard>(), player.AddComponent<Animator>());
        (pc.playerBlackboard, pc.thisAimIK, pc.thisLookAtIk) = (pbb, player.AddComponent<AimIK>(), player.AddComponent<LookAtIK>());
        (pc.aimTarget, pc.limitTarget) = (Obj("Aim").transform, Obj("Limit").transform);
        // The mask covers head, body and environment, but not the loader layer.
        LayerMask shootable = LayerMask.GetMask("EnemyHead", "EnemyBody", "Environment");
        Fill(pc, ("touchMask", shootable), ("holdMask", shootable), ("sphereMask", shootable), ("hitRadius", 0.5f), ("playerAnim", anim));
        var health = player.AddComponent<Killable>();
        // Three hit points, which matches the health bar's 3 of 3.
        health.hitPoints.Value = 3;
        Fill(player.AddComponent<PlayerKillableListener>(), ("playerKillable", health));
        bar = Obj("HealthBar").AddComponent<EnergyBar>();
        (bar.valueMax, bar.valueCurrent) = (3, 3);
        Fill(Obj("HealthBarHandler").AddComponent<HealthBarHandler>(), ("bar", bar), ("playerKillable", health));

        var gun = Obj("Pistol", player.transform, active: false, y: 1.4f);
        pistol = gun.AddComponent<WeaponReloader>();
        // maxAmmo 12 also becomes the pistol's starting currentAmmo below.
        var type = pistol.weaponType = Asset<WeaponType>(t => (t.duration, t.maxAmmo, t.bulletSpeed, t.rateOfFire, t.sfxClipName) = (-1, 12, 40, 0.25f, "Wep_Pistol"));
        type.bullet = EngineHost.MarkPrefab(new GameObject("Bullet"));
        type.bullet.AddComponent<Killable>().atckPoints.Value = 5;
        Fill(type.bullet.AddComponent<BulletKillableListener>(), ("bulletTrail", type.bullet.AddComponent<ParticleSystem>()));
        pistol.playerShotController = gun.AddComponent<PlayerShotController>();
        (pistol.weaponAimSpawn, pistol.muzzleTransform, pistol.aimTransform, pistol.currentAmmo) = (gun.transform, gun.transform, gun.transform, type.maxAmmo);
        var shooter = player.AddComponent<PlayerWeaponShooter>();
        (shooter.thisAimIK, shooter.referenceTranform, shooter.target) = (pc.thisAimIK, player.transform, pc.aimTarget.gameObject);
        pc.thisAimIK.solver.bones = Array.ConvertAll(new int[5], i => new IKSolver.Bone());
        (pbb["PlayerWeaponShooter"], pbb["PlayerController"]) = (shooter, pc);
        var equip = player.AddComponent<WeaponEquip>();
        (equip.playerBlackboard, equip.weaponGrp, equip.weaponIndex) = (pbb, new[] { pistol }, 0);
        (equip.aimPosition, equip.muzzlePosition, equip.aimTransform) = (Obj("AimPos").transform, Obj("Muzzle").transform, Obj("AimT").transform);
        shooter.aimPosition = equip.aimPosition.gameObject;
        EngineHost.Set(equip, "playerAnim", anim);
        // Activated only after every field is set, so the components' Awake sees them filled.
        player.SetActive(true);

        // Scoring: kills and rescues give combo points and streak; a broken streak banks combo x streak into the score.
        var scoring = Obj("ScoringSystem").AddComponent<ScoringSystem>();
        // A head kill gives 10 combo points and a body kill 5. A rescue gives 20 combo points.
        Fill(scoring, ("bulletData", new List<BulletType> { Asset<BulletType>(b => (b.HeadComboPoints, b.BodyComboPoints) = (10, 5)) }),
            ("hostageScoreData", Asset<HostageScoreData>(h => (h.rewardOnHit, h.score) = (RewardType.COMBO_POINTS, 20))));
        // A streak breaks after the 5 s time limit.
        var timer = Fill(Obj("StreakTimer").AddComponent<StreakTimer>(), ("streakData", Asset<StreakData>(d => d.timeLimit = 5)));
        EngineHost.Get<UnityEngine.Events.UnityEvent>(scoring, "startStreakTimer").AddListener(() => timer.StartTimer(0f));
        EngineHost.Get<UnityEngine.Events.UnityEvent>(scoring, "stopStreakTimer").AddListener(timer.StopTimer);
        var combo = Obj("ComboHud").AddComponent<ComboStreakDisplayHandler>();
        comboText = Text("Combo", "", combo.transform);
        Fill(combo, ("comboLabel", Obj("ComboLabel", combo.transform, y: 5)), ("combo", comboText.gameObject), ("comboLabelTarget", Obj("LabelTarget", combo.transform, y: 10)),
            ("comboTarget", Obj("ScoreSpot", combo.transform, x: 8, y: 9)), ("comboStreakText", comboText), ("scoreText", scoreText = Hud("CurrentScore")));
        // A broken streak moves the combo text off, which banks it into the score.
        EngineHost.Get<UnityEngine.Events.UnityEvent>(timer, "onStreakBroken").AddListener(combo.MoveText);
        // Either variable changing refreshes the combo text.
        Hud("CurrentComboPoints", () => combo.UpdateText(true));
        Hud("CurrentStreak", () => combo.UpdateText(true));
        hostagesText = Hud("RescuedHostages");

        // The mission: its medal requirements (score, hostages) and the level graph's blackboard.
        var missions = Fill(Obj("MissionsHandler").AddComponent<MissionsHandler>(), ("missions", new List<MissionData> { Asset<MissionData>(m => {
            // Has to equal Level, or MissionsHandler will not match this mission.
            m.id = Level;
            (m.bronzeMedalRequirements, m.silverMedalRequirements, m.goldMedalRequirements) = (new List<int> { 100, 1 }, new List<int> { 300, 1 }, new List<int> { 600, 2 }); }) }));
        // The tasks' parameters "Mover" and "Missions" resolve against this blackboard.
        var level = Obj("Level").AddComponent<Blackboard>();
        (level["Mover"], level["Missions"]) = (mover, missions);
        var sector = Obj("Sector1").AddComponent<FSMOwner>();
        var sectorBb = sector.gameObject.AddComponent<Blackboard>(); // the sector graph's owner and blackboard, the agent of its wave tasks

        // The sector's trigger points: a stop point, then a run point that sends the player on to the end point.
        GameObject Point(string name, TriggerPointType pointType, float x, Transform end = null, bool active = false)
        {
            // Built inactive so the trigger point's fields are set before Awake. It is activated
            // at the end only when asked.
            var go = Obj(name, active: false, x: x);
            go.AddComponent<BoxCollider>().isTrigger = true;
            Fill(go.AddComponent<SectorTriggerPoint>(), ("type", pointType), ("endPoint", end));
            go.SetActive(active);
            return go;
        }
        // The end point, at x 30, is active from the start. The run point, at x 20, stays inactive
        // until after the wave and carries the end point.
        var endPoint = Point("EndPoint", TriggerPointType.EndPoint, 30f, active: true);
        var runPoint = Point("RunPoint", TriggerPointType.RunPoint, 20f, endPoint.transform);
        // One step lets the new components wake before the first report.
        EngineHost.Step();
        Say("mission \"" + Level + "\" starts");

        // Level graph: the stop point comes on, the player runs to it.
        Point("StopPoint", TriggerPointType.StopPoint, 10f, active: true);
        Play(new RunToNextPoint { mover = P<PlayerMover>("Mover") }, level.transform, level);
        // At speed 5 from x 0, the stop point at x 10 takes about 2 s, well inside the 10 s
        // budget.
        StepUntil(Checked(new HasPlayerArrivedOnStopPoint(), level));
        Say("arrived at the stop point, x " + player.transform.position.x);

        // Sector graph: the wave spawns its enemies from the pool at their points.
        var (prefab, spots) = (EnemyPrefab(), new[] { 7f, 10f, 13f });
        var wave = new SpawnWave { delay = 0.5f, onWaveDefeatedEvent = "WaveDefeated", distinctEnemies = new List<DistinctEnemy>() };
        for (int i = 0; i < spots.Length; i++)
            wave.distinctEnemies.Add(new DistinctEnemy { prefab = prefab, spawnPoint = Obj("Poi" + i, x: spots[i], z: 12f).AddComponent<PointOfInterest>(), delay = 0.3f * i, onKilledEvent = "EnemyKilled" });
        // Each enemy's only point of interest is its own spawn point.
        wave.distinctEnemies.ForEach(e => e.pointsOfInterest = new List<PointOfInterest> { e.spawnPoint });
        // The sector's FSMOwner is the agent; events sent to it are counted later through
        // eventsSent.
        Play(wave, sector, sectorBb);
        // Counts the listeners under the pool, one per enemy prefab instance.
        StepUntil(() => PoolBoss.Instance.GetComponentsInChildren<KillableListenerCustom>().Length == spots.Length);
        Say("wave: " + spots.Length + " enemies spawned");

        // The player taps each enemy; the player graph shoots on the tap; the bullet lands and hits the part nearest the tap.
        var shoot = new ShootActionTask { weaponShooter = P<PlayerWeaponShooter>("PlayerWeaponShooter"), weaponType = P<WeaponType>("PlayerWeaponType") };
        // One aim per enemy, matched by position in the array taken below.
        string[] aims = { "Head", "Body", "Head" };
        // Taken before any shot is fired, so it holds the spawned enemies.
        var enemies = PoolBoss.Instance.GetComponentsInChildren<Killable>();
        for (int i = 0; i < enemies.Length; i++)
        {
            Transform part = enemies[i].transform.Find(aims[i]);
            // The tap lands at the chosen part's screen position, as seen by the main camera.
            EasyTouch.FireTouchStart(Camera.main.WorldToScreenPoint(part.position));
            Play(shoot, pc, pbb);
            // A kill shows as the enemy's object going inactive. The wait lasts at most 2 s.
            StepUntil(() => !enemies[i].gameObject.activeSelf, 2f);
            Say("tap " + aims[i].ToLower() + " of enemy " + (i + 1) + (enemies[i].gameObject.activeSelf ? ": still up" : ": killed"));
            // 0.3 s is longer than the pistol's rateOfFire of 0.25.
            EngineHost.Run(0.3f);
        }
        // Counts the EnemyKilled entries the sector received and prints the last event it was
        // sent.
        Say("sector heard " + sector.eventsSent.FindAll(e => e == "EnemyKilled").Count + " kills, " + sector.eventsSent[^1]);

        // The hostage's graph reports the rescue once the wave is down.
        MessageDispatcher.SendMessage(MessageEvents.HOSTAGE_RESCUED);
        Say("hostage rescued");

        // Level graph: the run point comes on, the player runs through it and on to the end point.
        runPoint.SetActive(true);
        Play(new RunToNextPoint { mover = P<PlayerMover>("Mover") }, level.transform, level);
        StepUntil(Checked(new HasPlayerArrivedOnRunPoint(), level));
        Say("arrived at the run point, x " + player.transform.position.x);
        bool sectorFinished = false; // the level graph waits for the sector's end
        // Registered before the run starts, so the message cannot arrive before anyone listens.
        MessageDispatcher.AddListener(MessageEvents.SECTOR_FINISHED, m => sectorFinished = true);
        Play(new RunToEndPoint { mover = P<PlayerMover>("Mover") }, level.transform, level);
        StepUntil(() => sectorFinished);
        Say("sector finished at the end point, x " + player.transform.position.x);

        // Level graph: the mission ends (the streak is broken and banked), the medal is checked.
        MessageDispatcher.SendMessage(MessageEvents.MISSION_FINISHED);
        // Waits up to 1 s for the combo text to hide as the streak is banked.
        StepUntil(() => !comboText.gameObject.activeSelf, 1f);
        Say("mission finished");
        // The check stores the medal that Say and the final line read from the profile.
        Play(new CheckMissionAccomplished { missionsHandler = P<MissionsHandler>("Missions") }, level.transform, level);
        // The trailing call evaluates the condition once, right now.
        Say("mission checked: has a medal " + Checked(new HasOneMedal(), level)());

        // The results screen counts up score, hostages and coins, then shows the medals earned.
        var results = Obj("Results", active: false);
        var (counters, resultTexts) = (new List<WorldVariableResultInt>(), new List<TextMeshProUGUI>());
        // The order is fixed: index 0 is score, 1 is hostages and 2 is coins, matching the prints
        // below.
        foreach (string v in new[] { "CurrentScore", "RescuedHostages", "CoinsCollected" })
        {
            var t = Text(v + "Result", "", results.transform);
            resultTexts.Add(t);
            // With tweenStartPercent 0 the count starts from zero.
            counters.Add(Fill(t.gameObject.AddComponent<WorldVariableResultInt>(), ("variableName", v), ("textMesh", t),
                ("tweener", t.gameObject.AddComponent<DOTweenAnimateInt>()), ("isTween", true), ("tweenStartPercent", 0f)));
        }
        var (medals, medalTexts) = (new List<GameObject>(), new List<TextMeshProUGUI>());
        foreach (string tier in new[] { "bronze", "silver", "gold" })
        {
            medals.Add(Obj(tier, results.transform, active: false));
            // A medal counts as shown only once it is active and scaled above 0.99.
            medals[^1].transform.localScale = Vector3.zero;
            // The screen overwrites these placeholder texts; the last line reads bronze's text
            // with its line breaks turned into commas.
            medalTexts.Add(Text(tier + "Text", "Score: " + tier, results.transform));
        }
        var screen = Fill(results.AddComponent<MissionCompleteHandler>(), ("missionText", Text("MissionText", "", results.transform)), ("resultTextsTweener", counters),
            ("resultTexts", resultTexts), ("medals", medals), ("medalsTexts", medalTexts), ("resultsTextsShowInterval", 1f));
        results.SetActive(true);
        // One step lets the screen wake before its sequence starts.
        EngineHost.Step();
        screen.StartSequence();
        // Six samples 0.5 s apart cover 3 s, long enough to watch the counters and the medals at a
        // 1 s show interval.
        for (int i = 0; i < 6; i++)
            Console.WriteLine($"{Run(0.5f),5:0.00}s  results: score {resultTexts[0].text}, hostages {resultTexts[1].text}, coins {resultTexts[2].text}, medals shown: "
                + string.Join(" ", medals.FindAll(m => m.activeSelf && m.transform.localScale.x > 0.99f).ConvertAll(m => m.name)));
        Console.WriteLine("medal earned: " + MedalNames[MadLevelProfile.GetLevelInteger(Level, "MedalAchieved")] + " (bronze needs " + medalTexts[0].text.Replace("\n", ", ") + ")");
    }
}
