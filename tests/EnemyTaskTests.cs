/*
 * Tests enemy waves and the per-enemy graph tasks by driving them through a stepped engine host.
 * The constructor builds a pool object and a sector FSM owner with a blackboard. Wave tasks run
 * with the sector as agent, and the enemies, drops and bullets they spawn are found as children of
 * the pool's transform. Helpers build prefabs, points of interest and bare agents, and Fill sets
 * private fields by name. Time moves only through EngineHost.Run and Step, so each assertion is
 * pinned to a known elapsed time.
 */
using System;
using System.Collections.Generic;
using com.ootii.Messages;
using DarkTonic.CoreGameKit;
using NodeCanvas.Framework;
using NodeCanvas.StateMachines;
using NodeCanvas.Tasks.Enemy;
using NodeCanvas.Tasks.Sector;
using Probinsyano2;
using RootMotion.FinalIK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests;

/// <summary>
/// Re-declaring IDisposable lets xUnit's disposal reach the explicit Dispose below, which clears
/// static flags before calling the inherited Dispose.
/// </summary>
public class EnemyTaskTests : EngineTest, IDisposable
{
    /// <summary>
    /// Spawned enemies, drops and bullets are expected under this transform, and tests look them up
    /// by child index or name.
    /// </summary>
    readonly PoolBoss pool;
    /// <summary>
    /// The agent handed to every wave task; its eventsSent collects the events the waves raise, in
    /// order.
    /// </summary>
    readonly FSMOwner sector;
    /// <summary>
    /// The blackboard wave tasks receive; SpawnBossWave writes IsBossKilled into it.
    /// </summary>
    readonly Blackboard sectorBb;

    /// <summary>
    /// The base constructor resets the engine first, so each test gets a fresh pool and sector.
    /// </summary>
    public EnemyTaskTests()
    {
        pool = Make<PoolBoss>("PoolBoss");
        sector = Make<FSMOwner>("Sector");
        sectorBb = sector.gameObject.AddComponent<Blackboard>();
    }

    /// <summary>
    /// The two static flags outlive a test and the deflection theory sets them, so they are cleared
    /// here before the engine reset.
    /// </summary>
    void IDisposable.Dispose() { PlayerController.isShootingEnabled = false; WeaponReloader.isAmmoOut = false; Dispose(); }

    /// <summary>
    /// Sets each named member through EngineHost.Set in the order given and returns the target so
    /// it can be built inline.
    /// </summary>
    static T Fill<T>(T target, params (string, object)[] fields)
    {
        foreach (var (field, value) in fields) EngineHost.Set(target, field, value);
        return target;
    }

    /// <summary>
    /// Marks a new GameObject as a prefab and adds each listed component; everything the pool
    /// spawns is built this way.
    /// </summary>
    static GameObject Prefab(string name, params Type[] parts)
    {
        var go = EngineHost.MarkPrefab(new GameObject(name));
        foreach (Type t in parts) go.AddComponent(t);
        return go;
    }

    /// <summary>
    /// A point on the y = 0 plane at (x, 0, z), turned yaw degrees about y; the Align and Hide
    /// tests compare the agent's final rotation with a yaw of 90.
    /// </summary>
    static PointOfInterest Poi(float x, float z, CoverType cover = CoverType.None, float yaw = 0f)
    {
        var poi = Fill(Make<PointOfInterest>("Poi"), ("cover", cover));
        poi.transform.position = new Vector3(x, 0f, z);
        poi.transform.rotation = Quaternion.Euler(0f, yaw, 0f);
        return poi;
    }

    // An enemy prefab with the parts and blackboard variables the wave tasks fill.
    static GameObject EnemyPrefab()
    {
        var go = Prefab("Enemy", typeof(Killable), typeof(KillableListenerCustom), typeof(Animator), typeof(ItemDropper), typeof(FSMOwner));
        // Drops appear at the enemy's own transform, which is why the medkit later lands on the
        // spawn point.
        Fill(go.GetComponent<ItemDropper>(), ("dropSpawnPosition", go.transform));
        var bb = go.AddComponent<Blackboard>();
        // These start empty so the wave test can check that spawning fills each one.
        foreach (string v in new[] { "Weapon", "ShootBehaviour", "ActivePointOfInterest" }) bb[v] = null;
        // The wave test expects this weapon to become Weapon when the entry names none.
        bb["defaultWeapon"] = ScriptableObject.CreateInstance<EnemyWeapon>();
        bb["defaultShootBehaviour"] = Shoot();
        bb["PointsOfInterest"] = new List<PointOfInterest>();
        return go;
    }

    /// <summary>
    /// No delay is set, so the enemy appears at the point it patrols and that point is its only
    /// point of interest.
    /// </summary>
    static T Entry<T>(GameObject prefab, PointOfInterest at) where T : DistinctActor, new() =>
        new T { prefab = prefab, spawnPoint = at, pointsOfInterest = new() { at } };

    /// <summary>
    /// GetComponentsInChildren skips inactive objects, so if a killed enemy is deactivated, the
    /// next call reaches the next live one; the tests expect one point of damage to kill.
    /// </summary>
    void Kill() { pool.GetComponentsInChildren<Killable>()[0].TakeDamage(1); }

    /// <summary>
    /// Steps at most 600 frames while the task is Running, so a stuck task shows up as a failed
    /// assertion rather than a hang.
    /// </summary>
    static void Finish(ActionTask task) { for (int i = 0; i < 600 && task.status == Status.Running; i++) EngineHost.Step(); }

    // An enemy agent as its graph runs it: the tasks run on its Transform with its blackboard.
    static Blackboard Agent()
    {
        // The Animator carries the parameters the tests read, and AimIK gives Hide and Peek a
        // solver weight; tasks get this blackboard as both agent and blackboard.
        var bb = new GameObject("Enemy", typeof(Animator), typeof(AimIK)).AddComponent<Blackboard>();
        bb["Velocity"] = Vector3.zero;
        return bb;
    }

    /// <summary>
    /// coverTime is how long Hide stays in cover once its delay ends.
    /// </summary>
    static EnemyShootBehaviour Shoot(float cover = 0f) => Fill(ScriptableObject.CreateInstance<EnemyShootBehaviour>(), ("coverTime", cover));

    [Fact]
    public void WaveSpawnsEnemyAfterDelaysAndStartsItsFsmWithItsBlackboardCoverAndDropTable()
    {
        var point = Poi(2f, 10f, CoverType.Low);
        var medkit = Fill(new ItemDropTableEntry(), ("prefab", Prefab("Medkit")), ("categoryWeight", 1f), ("weight", 1f));
        var entry = new DistinctEnemy { prefab = EnemyPrefab(), spawnPoint = point, delay = 0.5f, pointsOfInterest = new() { Poi(5f, 5f) }, shootBehaviour = Shoot(),
            fsm = ScriptableObject.CreateInstance<FSM>(), dropTable = Fill(ScriptableObject.CreateInstance<ItemDropTable>(), ("table", new[] { medkit })) };
        var wave = new SpawnWave { delay = 1f, distinctEnemies = new() { entry } };
        wave.ExecuteAction(sector, sectorBb);
        // Wave delay 1 s plus entry delay 0.5 s puts the spawn at 1.5 s; at 1.4 s the wave already
        // reports Success while its pool is still empty.
        EngineHost.Run(1.4f);
        Assert.Equal((Status.Success, 0), (wave.status, pool.transform.childCount));
        EngineHost.Run(0.2f);
        Transform enemy = pool.transform.GetChild(0);
        var bb = enemy.GetComponent<Blackboard>();
        // The enemy stands on its spawnPoint, not on its patrol point, and its FSM is already
        // running.
        Assert.True(enemy.position == point.Position && enemy.GetComponent<FSMOwner>().isRunning);
        // An entry with no weapon gets the prefab's default weapon.
        Assert.Equal(new[] { bb["defaultWeapon"], entry.shootBehaviour, point, entry.fsm },
            new[] { bb["Weapon"], bb["ShootBehaviour"], bb["ActivePointOfInterest"], enemy.GetComponent<FSMOwner>().behaviour });
        // Low cover maps to CoverHeight 1 (the teleport test expects the same).
        Assert.Equal(1f, enemy.GetComponent<Animator>().GetFloat("CoverHeight"));
        // The enemy's graph reads the wave's points (a List<PointOfInterest>) and drops from the wave's table.
        new GetPointOfInterest { saveAs = new BBParameter<GameObject> { name = "Target" } }.ExecuteAction(enemy, bb);
        // The graph's point comes from the entry's list, (5, 5), not from the spawn point.
        Assert.Same(entry.pointsOfInterest[0].gameObject, bb["Target"]);
        new DropItem().ExecuteAction(enemy, bb);
        // The medkit spawns into the pool at the enemy's transform, which is the spawn point.
        Assert.True(pool.transform.Find("Medkit").position == point.Position);
    }

    [Fact]
    public void WaveIsDefeatedOnlyWhenEveryEnemyIsKilled()
    {
        var prefab = EnemyPrefab();
        var wave = new SpawnWave { onWaveDefeatedEvent = "WaveDefeated", distinctEnemies = new() };
        // Both entries share one prefab and raise EnemyKilled when they die.
        for (int i = 0; i < 2; i++)
        {
            wave.distinctEnemies.Add(Entry<DistinctEnemy>(prefab, Poi(i, 10f)));
            wave.distinctEnemies[i].onKilledEvent = "EnemyKilled";
        }
        wave.ExecuteAction(sector, sectorBb);
        EngineHost.Run(0.1f);
        Kill();
        Assert.Equal(new[] { "EnemyKilled" }, sector.eventsSent);
        Kill();
        // The second death raises its own kill event before WaveDefeated, and the wave stays
        // undefeated until then.
        Assert.Equal(new[] { "EnemyKilled", "EnemyKilled", "WaveDefeated" }, sector.eventsSent);
    }

    [Fact]
    public void TimedEnemyDespawnsAfterItsTimeAndCountsForTheWave()
    {
        // No delay, so the enemy appears at once and should vanish at 2 s.
        var entry = new DistinctTimedEnemy { prefab = EnemyPrefab(), spawnPoint = Poi(0f, 10f), despawnTime = 2f };
        new SpawnTimedWave { onWaveDefeatedEvent = "WaveDefeated", distinctEnemies = new() { entry } }.ExecuteAction(sector, sectorBb);
        // At 1.8 s it is still active; by 2.2 s it is gone.
        EngineHost.Run(1.8f);
        GameObject enemy = pool.transform.GetChild(0).gameObject;
        Assert.True(enemy.activeSelf);
        EngineHost.Run(0.4f);
        Assert.False(enemy.activeSelf);
        // A despawned timed enemy counts as defeated even though nothing killed it.
        Assert.Equal(new[] { "WaveDefeated" }, sector.eventsSent);
    }

    [Theory]
    [InlineData(DistinctBoss.BossDeath.DEFEAT, "Defeat")]
    [InlineData(DistinctBoss.BossDeath.DEATH, "Death")]
    public void BossOutOfHealthGetsItsDeathModeAndIsMarkedKilled(DistinctBoss.BossDeath mode, string bossEvent)
    {
        var boss = new DistinctBoss { prefab = EnemyPrefab(), spawnPoint = Poi(0f, 10f), onHealthDepleted = mode, onKilledEvent = "BossKilled" };
        new SpawnBossWave { distinctBoss = boss, bossKilled = new BBParameter<bool> { name = "IsBossKilled" } }.ExecuteAction(sector, sectorBb);
        EngineHost.Run(0.1f);
        // Only the boss has been spawned, so the first FSMOwner under the pool is the boss's.
        var fsm = pool.GetComponentInChildren<FSMOwner>();
        Kill();
        Assert.Equal(new[] { bossEvent }, fsm.eventsSent);
        Assert.Equal(new[] { "BossKilled" }, sector.eventsSent);
        // Either death mode sends its own event to the boss's FSM, while the sector always gets
        // BossKilled and the flag turns true.
        Assert.True(sectorBb.GetValue<bool>("IsBossKilled"));
    }

    [Fact]
    public void HostageWaveSpawnsHostageWithItsPointsAndRescuesItWhenEnemiesFall()
    {
        var prefab = Prefab("Hostage", typeof(FSMOwner), typeof(Blackboard));
        prefab.GetComponent<Blackboard>()["PointsOfInterest"] = new List<PointOfInterest>();
        var wave = new SpawnHostageWave { hostage = Entry<DistinctHostage>(prefab, Poi(3f, 10f)), onWaveDefeatedEvent = "WaveDefeated",
            distinctEnemies = new() { Entry<DistinctEnemy>(EnemyPrefab(), Poi(0f, 10f)) } };
        wave.ExecuteAction(sector, sectorBb);
        EngineHost.Run(0.1f);
        // The hostage prefab has no Killable, so Kill below always reaches the enemy.
        var hostage = pool.transform.Find("Hostage").GetComponent<FSMOwner>();
        Assert.True(hostage.isRunning);
        // The hostage's blackboard holds the entry's own list instance, not a copy.
        Assert.Same(wave.hostage.pointsOfInterest, hostage.GetComponent<Blackboard>()["PointsOfInterest"]);
        Kill();
        Assert.Equal(new[] { "WaveDefeated" }, sector.eventsSent);
        // Killing the only enemy both defeats the wave and sends Rescued to the hostage.
        Assert.Equal(new[] { "Rescued" }, hostage.eventsSent);
        // Enemies all down before a late hostage spawns: the wave is still defeated.
        wave = new SpawnHostageWave { hostage = wave.hostage, onWaveDefeatedEvent = "WaveDefeated", distinctEnemies = wave.distinctEnemies };
        // The shared entry is delayed past the 0.1 s run, so the enemy dies before the hostage
        // exists.
        wave.hostage.delay = 5f;
        wave.ExecuteAction(sector, sectorBb);
        EngineHost.Run(0.1f);
        Kill();
        // eventsSent carries over from the first wave, so 2 means a second WaveDefeated was
        // raised.
        Assert.Equal(2, sector.eventsSent.Count);
    }

    [Fact]
    public void MoveToReachesPointThenMakesItActiveWithItsCover()
    {
        var bb = Agent();
        var target = Poi(0f, 5f, CoverType.HighRightCorner);
        bb["ActivePointOfInterest"] = Poi(9f, 9f);
        var move = new MoveTo { maxSpeed = 20f, angularSpeed = 360f, smoothTimeFactor = 0.1f, pointsOfInterest = new List<PointOfInterest> { target } };
        move.ExecuteAction(bb, bb);
        // MoveTo clears the active point when it starts and sets it again only on arrival.
        Assert.Null(bb["ActivePointOfInterest"]);
        Finish(move);
        var anim = bb.GetComponent<Animator>();
        // Vector3 == compares within Unity's small tolerance, so the agent must stop practically
        // on the point.
        Assert.True(bb.transform.position == target.Position);
        Assert.Same(target, bb["ActivePointOfInterest"]);
        // HighRightCorner gives CoverHeight 2 and CoverDirection 1, and Speed falls back to 0 on
        // arrival.
        Assert.Equal((2f, 1f, 0f), (anim.GetFloat("CoverHeight"), anim.GetFloat("CoverDirection"), anim.GetFloat("Speed")));
    }

    [Fact]
    public void TeleportToShrinksAgentAwayThenRevealsItAtThePoint()
    {
        var bb = Agent();
        bb["ScalerEffect"] = bb.gameObject.AddComponent<SpawnScaleEffect>();
        var target = Poi(4f, 8f, CoverType.Low);
        new TeleportTo { pointsOfInterest = new List<PointOfInterest> { target } }.ExecuteAction(bb, bb);
        // After 1 s the agent has shrunk to nothing but is still at the origin.
        EngineHost.Run(1f);
        Assert.True(bb.transform.localScale == Vector3.zero && bb.transform.position == Vector3.zero);
        // By 2.1 s it stands on the point with its cover applied and the point made active.
        EngineHost.Run(1.1f);
        Assert.True(bb.transform.position == target.Position && bb.GetComponent<Animator>().GetFloat("CoverHeight") == 1f);
        Assert.Same(target, bb["ActivePointOfInterest"]);
        EngineHost.Run(0.4f);
        // By 2.5 s it has grown back to full size.
        Assert.True(bb.transform.localScale == Vector3.one);
    }

    [Fact]
    public void AlignTurnsToTheActivePoint()
    {
        var bb = Agent();
        bb["ActivePointOfInterest"] = Poi(0f, 5f, yaw: 90f);
        // The test only checks the end rotation, within 0.01 degrees of the point's yaw.
        var align = new Align { speed = 10f, minDelta = 1f };
        align.ExecuteAction(bb, bb);
        Finish(align);
        Assert.True(Quaternion.Angle(bb.transform.rotation, Quaternion.Euler(0f, 90f, 0f)) < 0.01f);
    }

    [Fact]
    public void HideTriggersAfterDelayFadesAimOutAndHoldsForCoverTime()
    {
        var bb = Agent();
        bb["ActivePointOfInterest"] = Poi(0f, 5f, yaw: 90f);
        var aim = bb.GetComponent<AimIK>().solver;
        var hide = new Hide { delay = 0.5f, aimIKLerpDuration = 0.5f, shootBehaviour = Shoot(cover: 1f), alignToActivePointOfInterest = true };
        hide.ExecuteAction(bb, bb);
        EngineHost.Run(0.4f);
        Assert.False(bb.GetComponent<Animator>().GetBool("Hide"));
        // The cover time of 1 s starts at the 0.5 s delay, so hiding runs until 1.5 s; at 1.45 s
        // the task is still Running.
        EngineHost.Run(1.05f); // cover time counts from the end of the delay
        Assert.True(bb.GetComponent<Animator>().GetBool("Hide") && hide.status == Status.Running);
        EngineHost.Run(0.1f);
        // Past 1.5 s the task succeeds with the aim weight faded to 0 and the agent turned to the
        // point's yaw.
        Assert.Equal((Status.Success, 0f), (hide.status, aim.IKPositionWeight));
        Assert.True(Quaternion.Angle(bb.transform.rotation, Quaternion.Euler(0f, 90f, 0f)) < 0.01f);
    }

    [Fact]
    public void PeekTriggersAimAfterDelayAndFadesAimIn()
    {
        var bb = Agent();
        var aim = bb.GetComponent<AimIK>().solver;
        // The fade starts from zero so that its midpoint can be checked.
        aim.IKPositionWeight = 0f;
        var peek = new Peek { delay = 0.5f, aimIKLerpDuration = 1f };
        peek.ExecuteAction(bb, bb);
        EngineHost.Run(1f);
        Assert.True(bb.GetComponent<Animator>().GetBool("Aim"));
        // The fade runs from 0.5 s to 1.5 s, so at 1 s the weight is about halfway.
        Assert.InRange(aim.IKPositionWeight, 0.4f, 0.6f);
        EngineHost.Run(0.55f);
        // At 1.55 s the fade is over: the weight is exactly 1 and the task has succeeded.
        Assert.Equal((Status.Success, 1f), (peek.status, aim.IKPositionWeight));
        // No fade: the Aim trigger still fires.
        var quick = Agent();
        peek = new Peek { aimIKLerpDuration = 0f };
        peek.ExecuteAction(quick, quick);
        Finish(peek);
        Assert.True(quick.GetComponent<Animator>().GetBool("Aim"));
    }

    // Starts a burst from a pooled gunner with its shooter and warning handler at (x, 0, 10); camera at the origin looking +z, aim targets at z 1.
    FireBurst Fire(float x, int burst, float destructiveChance)
    {
        // A default camera at the origin looks along +z, so a gunner at (0, 0, 10) is in front of
        // it.
        Make<Camera>("Camera").tag = "MainCamera";
        new GameObject("Canvas", typeof(RectTransform)).tag = "UICanvas";
        // One aim target per bullet kind, both at (0, 0, 1); bullets fly from z 10 toward them.
        foreach (string tag in new[] { "NormalTarget", "DestructiveTarget" })
        {
            var target = Make<AimTargetTracker>(tag);
            target.tag = tag;
            target.transform.position = new Vector3(0f, 0f, 1f);
        }
        // Warnings are spawned on the UICanvas, where Warning() looks for them.
        var warning = Prefab("ShotWarning", typeof(RectTransform), typeof(Image), typeof(ShotWarning));
        var sprite = new GameObject("Sprite", typeof(RectTransform)).transform;
        sprite.SetParent(warning.transform);
        Fill(warning.GetComponent<ShotWarning>(), ("raycastableImage", warning.GetComponent<Image>()), ("spriteRectTransform", sprite));
        var gunner = Prefab("Gunner", typeof(Animator), typeof(AimIK), typeof(ShotController), typeof(ShotWarningHandler), typeof(EnemyWeaponShooter));
        var handler = Fill(gunner.GetComponent<ShotWarningHandler>(), ("shotOrigin", gunner.transform), ("shotWarningPrefab", warning.transform));
        // The shooter spawns warnings and bullets at the gunner's own transform.
        Fill(gunner.GetComponent<EnemyWeaponShooter>(), ("shotController", gunner.GetComponent<ShotController>()), ("origin", gunner.transform),
            ("aimIK", gunner.GetComponent<AimIK>()), ("shotWarningHandler", handler));
        // The gunner is spawned into the pool, which Shots() accounts for by dropping its name.
        var shooter = PoolBoss.Spawn(gunner.transform, new Vector3(x, 0f, 10f), Quaternion.identity, pool.transform).GetComponent<EnemyWeaponShooter>();
        var fire = new FireBurst { enemyWeaponShooter = shooter, shootBehaviour = Shoot(), weapon = Weapon(burst, destructiveChance) };
        // The shooter is the agent and no blackboard is passed.
        fire.ExecuteAction(shooter, null);
        return fire;
    }

    static EnemyWeapon Weapon(int burst, float destructiveChance)
    {
        var red = Prefab("RedBullet");
        // The destructive bullet is told apart by its layer and its name, RedBullet.
        red.layer = 30;
        EnemyWeapon.BulletProperty Bullet(GameObject prefab) { return Fill(new EnemyWeapon.BulletProperty(), ("prefab", prefab), ("speed", 5f)); }
        var bullets = Fill(new EnemyWeapon.BulletType(), ("normal", Bullet(Prefab("Bullet"))), ("destructive", Bullet(red)));
        // With destructiveChance 1 and at most one destructive bullet, a burst of three is
        // expected to hold exactly one RedBullet.
        return Fill(ScriptableObject.CreateInstance<EnemyWeapon>(), ("bullet", bullets), ("burstAmount", (float)burst), ("rateOfFire", 10f),
            ("destructiveChance", destructiveChance), ("maxDestructiveBullets", 1));
    }

    List<string> Shots()
    {
        var names = new List<string>();
        for (int i = 0; i < pool.transform.childCount; i++) names.Add(pool.transform.GetChild(i).name);
        // Only the gunner is removed; sorting makes the list independent of spawn order.
        names.Remove("Gunner");
        names.Sort();
        return names;
    }

    /// <summary>
    /// GetComponentInChildren skips inactive objects, so this is null once the warning is retired.
    /// </summary>
    static ShotWarning Warning() => GameObject.FindWithTag("UICanvas").GetComponentInChildren<ShotWarning>();

    [Fact]
    public void FireBurstWarnsThenFiresTheBurstWithTheWarningOnTheDestructiveBullet()
    {
        var burst = Fire(0f, 3, 1f);
        EngineHost.Run(0.25f);
        // At 0.25 s no shot is due yet.
        Assert.Empty(Shots()); // each shot follows its warning slot by WarningTime (0.3 s)
        Finish(burst);
        Assert.Equal(new[] { "Bullet", "Bullet", "RedBullet" }, Shots());
        Assert.Same(pool.transform.Find("RedBullet"), Warning().followTarget);
        EngineHost.Run(2f);
        // At speed 5 the red bullet covers the 9 units from z 10 to z 1 in 1.8 s, within the 2 s
        // run, and is expected to stop on the target.
        Assert.True(pool.transform.Find("RedBullet").position == new Vector3(0f, 0f, 1f));
        Assert.Null(Warning()); // retired when its bullet reached the target
        pool.GetComponentInChildren<ShotWarningHandler>().SpawnIndicator();
        // A later indicator reuses the retired warning, with its sprite back at full size.
        Assert.True(Warning().transform.GetChild(0).localScale == Vector3.one); // reused at full size
    }

    [Fact]
    public void OffScreenEnemyAnimatesItsShotsButFiresNone()
    {
        // At x 30, only 10 units ahead of the camera, the gunner is off screen.
        Finish(Fire(30f, 2, 0f));
        Assert.True(pool.GetComponentInChildren<Animator>().GetBool("Shoot"));
        Assert.Empty(Shots());
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TappingTheWarningDeflectsItsBulletUnlessOutOfAmmo(bool outOfAmmo)
    {
        PlayerController.isShootingEnabled = true;
        WeaponReloader.isAmmoOut = outOfAmmo;
        Finish(Fire(0f, 1, 1f));
        Transform red = pool.transform.Find("RedBullet");
        ShotWarning warning = Warning();
        var deflected = new List<object>();
        // The listener is added after the burst finished, so only the tap can add to the list.
        MessageDispatcher.AddListener(MessageEvents.BULLET_DEFLECTED, m => deflected.Add(m.Data));
        warning.DespawnBulletFollowTarget();
        // With ammo, the tap reports the bullet's position; out of ammo, nothing is sent.
        Assert.Equal(outOfAmmo ? new object[0] : new object[] { red.position }, deflected);
        EngineHost.Step();
        // After one step, a deflected bullet and its warning are inactive; out of ammo, both stay
        // active.
        Assert.Equal((outOfAmmo, outOfAmmo), (red.gameObject.activeSelf, warning.gameObject.activeSelf));
    }
}
