/*
 * Builds a player, guns and scenery in code through the PlayerRig helpers, then drives NodeCanvas
 * player tasks, simulated EasyTouch touches and ootii messages, and checks what the game code
 * gives back. Player() runs first in most tests because it names the layers, adds the main camera
 * and PoolBoss, and wires the player. Gun and Equip then hang weapons off the player's blackboard,
 * which tasks read through BBParameters bound by name. Results are observed through message
 * recorders from Listen, damage recorders from Hurt and PoolBoss's child count.
 */
using System.Collections.Generic;
using com.ootii.Messages;
using DarkTonic.CoreGameKit;
using HedgehogTeam.EasyTouch;
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Player;
using NodeCanvas.Tasks.Sector;
using Probinsyano2;
using RootMotion.FinalIK;
using UnityEngine;
using Xunit;
using static Game.Tests.PlayerRig;

namespace Game.Tests;

/// <summary>The player's rig as the scene holds it; the camera looks down +z from the origin.</summary>
static class PlayerRig
{
    /// <summary>
    /// Layer numbers that Player() names in this order as EnemyHead, Environment, DestructiveBullet
    /// and Destroyable, so lookups of those names resolve to 8 to 11.
    /// </summary>
    public const int Enemy = 8, Scenery = 9, Projectile = 10, Destroyable = 11;
    /// <summary>
    /// Touch point used by the touch tests; the asserts expect touches here to land on the z axis,
    /// for example at Z(9.5) on a box centred at z 10.
    /// </summary>
    public static readonly Vector2 Centre = new Vector2(960, 540);
    /// <summary>
    /// A point on the camera's line of sight at depth z; messages carrying such points are compared
    /// by their string form, so asserts build the expected text from Z(...) too.
    /// </summary>
    public static Vector3 Z(float z) => new Vector3(0, 0, z);
    /// <summary>
    /// A parameter bound only by name, so the task looks the value up in whatever blackboard Check
    /// or Run hands it.
    /// </summary>
    public static BBParameter<T> P<T>(string name) => new BBParameter<T> { name = name };
    public static PlayerWeaponShooter Shooter(this PlayerController pc) => pc.GetComponent<PlayerWeaponShooter>();
    public static bool Flag(this PlayerController pc, string name) => pc.playerBlackboard.GetValue<bool>(name);
    public static bool Check(this ConditionTask c, PlayerController pc) => c.CheckCondition(pc, pc.playerBlackboard);
    /// <summary>
    /// Runs a task with the player as agent and its blackboard; with no player both are null, which
    /// suits tasks whose fields the test sets directly.
    /// </summary>
    public static void Run(this ActionTask task, PlayerController pc = null) => task.ExecuteAction(pc, pc?.playerBlackboard);
    /// <summary>
    /// The tests read PoolBoss's child count as the number of pooled objects, such as bullets,
    /// spawned so far.
    /// </summary>
    public static int Spawned() => PoolBoss.Instance.transform.childCount;
    public static T Make<T>() where T : Component => new GameObject(typeof(T).Name).AddComponent<T>();
    /// <summary>
    /// Sets the named fields through EngineHost.Set in the order given and returns the same
    /// component, so a call can wrap AddComponent.
    /// </summary>
    public static T Fill<T>(T c, params (string, object)[] fields) { foreach (var (f, v) in fields) EngineHost.Set(c, f, v); return c; }

    public static List<string> Listen(params string[] types)
    {
        var got = new List<string>();
        // Each message is recorded as its type followed by its data: a data-less message leaves
        // just the type, a Vector3 adds its string form, as in "SpawnBulletHole" + Z(9.5f), and a
        // bool adds True or False, as in "OutOfAmmoTrue".
        foreach (string t in types) MessageDispatcher.AddListener(t, m => got.Add(m.Type + m.Data));
        return got;
    }

    public static GameObject Box(string name, int layer, float z, float size = 1, string tag = "Untagged")
    {
        // A box collider of edge size centred at Z(z); its near face is at z - size/2, so size 2
        // at 10.5 faces the camera at 9.5 and size 1 at 10 does too.
        var go = new GameObject(name) { layer = layer, tag = tag, transform = { position = Z(z) } };
        go.AddComponent<BoxCollider>().size = Vector3.one * size;
        return go;
    }

    public static PlayerController Player()
    {
        string[] names = { "EnemyHead", "Environment", "DestructiveBullet", "Destroyable" };
        // Enemy + i walks layers 8 to 11 in the order of the names above.
        for (int i = 0; i < 4; i++) LayerMask.SetLayerName(Enemy + i, names[i]);
        // Tagged MainCamera so Camera.main finds it.
        new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        // PoolBoss must exist before anything is spawned; Spawned() reads its children.
        Make<PoolBoss>();
        var go = new GameObject("Player");
        // The player stays inactive while it is wired, so its components' Awake and OnEnable run
        // only on activation below, when every field is already set.
        go.SetActive(false);
        var pc = go.AddComponent<PlayerController>();
        (pc.playerBlackboard, pc.thisAimIK, pc.thisLookAtIk, pc.currentFireRate) = (go.AddComponent<Blackboard>(), go.AddComponent<AimIK>(), go.AddComponent<LookAtIK>(), 0.5f);
        (pc.aimTarget, pc.limitTarget) = (new GameObject("Aim").transform, new GameObject("Limit").transform);
        // ~0 sets every bit, so the touch, hold and sphere masks take in all layers.
        LayerMask all = ~0;
        // The Animator added here is the one Equip later hands to WeaponEquip.
        Fill(pc, ("touchMask", all), ("holdMask", all), ("sphereMask", all), ("hitRadius", 1f), ("playerAnim", go.AddComponent<Animator>()));
        go.SetActive(true);
        // The player keeps the 0.5 s fire rate set above until Equip brings in a gun's 0.25 s
        // rate, as EquipWiresTheAcquiredWeapon asserts.
        EngineHost.Step();
        return pc;
    }

    /// <summary>Unequipped; 0.25 s between shots; 7 attack points a bullet.</summary>
    public static WeaponReloader Gun(string name, float id = 0, float duration = -1, int maxAmmo = 30)
    {
        var go = new GameObject(name);
        // Created inactive, so its components start only once something activates the gun.
        go.SetActive(false);
        var w = go.AddComponent<WeaponReloader>();
        // Each gun gets its own WeaponType; duration -1 is the untimed default, the timed test
        // passes 8, and sfxClipName takes the gun's name, so events reporting the clip report the
        // gun's name.
        var type = w.weaponType = ScriptableObject.CreateInstance<WeaponType>();
        (type.weaponID, type.duration, type.maxAmmo, type.bulletSpeed, type.rateOfFire, type.sfxClipName) = (id, duration, maxAmmo, 20, 0.25f, name);
        // Marked as a prefab so PoolBoss can spawn copies of the bullet.
        type.bullet = EngineHost.MarkPrefab(new GameObject("Bullet"));
        // The 7 is the damage a part records when this bullet hits, as the first test asserts.
        type.bullet.AddComponent<Killable>().atckPoints.Value = 7;
        Fill(type.bullet.AddComponent<BulletKillableListener>(), ("bulletTrail", type.bullet.AddComponent<ParticleSystem>()));
        w.playerShotController = go.AddComponent<PlayerShotController>();
        (w.weaponAimSpawn, w.muzzleTransform, w.aimTransform, w.currentAmmo) = (go.transform, go.transform, go.transform, maxAmmo);
        return w;
    }

    public static WeaponEquip Equip(PlayerController pc, int index, params WeaponReloader[] guns)
    {
        // The shooter lives on the player object so pc.Shooter() can find it.
        var shooter = pc.gameObject.AddComponent<PlayerWeaponShooter>();
        (shooter.thisAimIK, shooter.referenceTranform, shooter.target) = (pc.thisAimIK, pc.transform, pc.aimTarget.gameObject);
        // Five empty bones give the AimIK solver a chain; ConvertAll over new int[5] only counts
        // to five.
        pc.thisAimIK.solver.bones = System.Array.ConvertAll(new int[5], i => new IKSolver.Bone());
        (pc.playerBlackboard["PlayerWeaponShooter"], pc.playerBlackboard["PlayerController"]) = (shooter, pc);
        // The equipper shares the player's blackboard, which now holds PlayerWeaponShooter and
        // PlayerController; the tests expect the entries Shoot and the reload tasks read by name
        // (PlayerWeaponType, PlayerWeaponReloader) to be there after equipping.
        var e = Make<WeaponEquip>();
        (e.playerBlackboard, e.weaponGrp, e.weaponIndex) = (pc.playerBlackboard, guns, index);
        (e.aimPosition, e.muzzlePosition, e.aimTransform) = (new GameObject("AimPos").transform, new GameObject("Muzzle").transform, new GameObject("AimT").transform);
        // Shooter and equipper aim at the same AimPos object.
        shooter.aimPosition = e.aimPosition.gameObject;
        EngineHost.Set(e, "playerAnim", pc.GetComponent<Animator>());
        // After this step the tests expect the gun at index to be wired into the shooter.
        EngineHost.Step();
        return e;
    }

    /// <summary>
    /// One shot through ShootActionTask, which reads shooter and weapon type from the player's
    /// blackboard; the helper advances no time, so back-to-back calls do not wait between shots.
    /// </summary>
    public static void Shoot(PlayerController pc) =>
        new ShootActionTask { weaponShooter = P<PlayerWeaponShooter>("PlayerWeaponShooter"), weaponType = P<WeaponType>("PlayerWeaponType") }.Run(pc);

    /// <summary>A bullet lands as PlayerShotController and the bullet report it.</summary>
    public static void Arrive(float z, int damage)
    {
        // BulletPoints carries where the bullet landed and BulletArrived its damage; the
        // bullet-hole test passes (int)z, so a landing at 9.5 deals 9.
        MessageDispatcher.SendMessageData("BulletPoints", Z(z));
        MessageDispatcher.SendMessageData("BulletArrived", damage);
    }

    public static List<int> Hurt(GameObject part)
    {
        var got = new List<int>();
        // Records each amount the part's Damageable reports, in order; the source argument is
        // ignored.
        part.AddComponent<Damageable>().OnDamaged.AddListener((d, source) => got.Add(d));
        return got;
    }
}

/// <summary>
/// xUnit creates a new instance for each test, and each test builds its own scene through
/// PlayerRig.
/// </summary>
public class PlayerTaskTests : EngineTest
{
    [Fact]
    public void TapThenShootHitsTheTouchedEnemyPart()
    {
        var pc = Player();
        var rifle = Gun("Rifle");
        Equip(pc, 0, rifle);
        // The head's face is at z 9.5; the ground's centre is nearer, yet the enemy part is hit.
        var hurt = Hurt(Box("Head", Enemy, 10.5f, 2));
        // The ground box sits below the z axis at y -0.6, centred at z 9.5, in front of the head's
        // near face.
        Box("Ground", Scenery, 9.5f).transform.position = new Vector3(0, -0.6f, 9.5f);
        // Listening starts before the first tap so the tap, the shot and its bullet hole are all
        // recorded in order.
        var got = Listen("OnTap", "RemoveAmmo", "SpawnBulletHole");
        EasyTouch.FireTouchStart(Centre);
        // The tap aims: aimTarget moves to the head's near face, the AimIK solver targets it and
        // the player is not in the released state.
        Assert.True(pc.aimTarget.position == Z(9.5f) && pc.thisAimIK.solver.target == pc.aimTarget && !pc.Flag("isRelease"));
        // The shot takes ammo from 30 to 29 and hurts the head, adding RemoveAmmo and
        // SpawnBulletHole at the face.
        Shoot(pc);
        // This tap follows the shot at once and is expected to leave no OnTap.
        EasyTouch.FireTouchStart(Centre);
        EngineHost.Run(0.55f);
        // After the 0.55 s run a tap registers again, giving the final OnTap.
        EasyTouch.FireTouchStart(Centre);
        // The second tap came within the 0.5 s fire rate.
        Assert.Equal(new[] { "OnTap", "RemoveAmmo", "SpawnBulletHole" + Z(9.5f), "OnTap" }, got);
        // 30 rounds less one shot leaves 29; hurt[0] is the bullet's 7 attack points.
        Assert.Equal((29, 7), (rifle.currentAmmo, hurt[0]));
    }

    [Fact]
    public void ProjectileIsShotDownWithinTheFireRate()
    {
        var pc = Player();
        Box("Head", Enemy, 10);
        EasyTouch.FireTouchStart(Centre);
        // The rocket is a pooled copy of a Projectile-layer box at z 5, between the camera and the
        // head.
        Transform rocket = PoolBoss.Spawn(EngineHost.MarkPrefab(Box("Rocket", Projectile, 0)).transform, Z(5), Quaternion.identity, null);
        var blasts = Listen("SpawnProjectileExplosion");
        // This tap follows the first at once, yet the rocket is still expected to be shot down.
        EasyTouch.FireTouchStart(Centre);
        // The rocket is deactivated and ProjectileHitChecker reads isProjectileHit as true from
        // the player's blackboard.
        Assert.True(!rocket.gameObject.activeSelf && new ProjectileHitChecker { isProjectileHit = P<bool>("isProjectileHit") }.Check(pc));
        // A deflected bullet reports its own point, adding a second explosion at z 3 after the
        // rocket's at z 5.
        MessageDispatcher.SendMessageData("OnBulletDeflected", Z(3));
        Assert.Equal(new[] { "SpawnProjectileExplosion" + Z(5), "SpawnProjectileExplosion" + Z(3) }, blasts);
    }

    [Fact]
    public void HoldReaimsMultiTapEndsAndToggledOffTouchOnlyReleases()
    {
        var pc = Player();
        Box("Head", Enemy, 10);
        var holds = Listen("OnHold", "OnTap", "OnTapRelease");
        // With 0.1 passed as the second argument the player is not holding yet; with 0.3 below it
        // is.
        EasyTouch.FireTouchDown(Centre, 0.1f);
        Assert.False(pc.isHold);
        EngineHost.Run(0.15f);
        // Each of these two calls sends an OnHold, giving the two OnHold entries expected below,
        // and aims at the head's face.
        EasyTouch.FireTouchDown(Centre, 0.3f);
        EasyTouch.FireTouchDown(Centre, 0.33f);
        Assert.True(pc.isHold && pc.aimTarget.position == Z(9.5f));
        EngineHost.Run(0.15f);
        // 0.15 s later the multi-tap flag is set; after another 0.1 s it is cleared.
        Assert.True(pc.Flag("isMultiTap"));
        EngineHost.Run(0.1f);
        Assert.False(pc.Flag("isMultiTap"));
        // isShootingEnabled is static and outlives one test, so it is set true first to make
        // ToggleTouch's effect visible.
        PlayerController.isShootingEnabled = true;
        new ToggleTouch { playerController = pc, enable = false }.Run(pc);
        Assert.False(PlayerController.GetShootingEnable());
        // With touch toggled off, start and down send no OnTap or OnHold; only the release is
        // expected, and it sets isRelease.
        EasyTouch.FireTouchStart(Centre);
        EasyTouch.FireTouchDown(Centre, 1);
        EasyTouch.FireTouchUp(Centre, 1);
        Assert.Equal(new[] { "OnHold", "OnHold", "OnTapRelease" }, holds);
        Assert.True(pc.Flag("isRelease"));
    }

    [Fact]
    public void RunningShotAimsLeftTouchesAtLimitTarget()
    {
        var pc = Player();
        Equip(pc, 0, Gun("Rifle"));
        Box("Wall", Scenery, 30, 40);
        int stops = 0;
        // Counts stops of continuous fire; starting the running shot is expected to send exactly
        // one.
        pc.Shooter().onStopContinuousShoot.AddListener(s => stops++);
        new RunningShootingActionTask { weaponShooter = pc.Shooter(), playerController = pc, isRunningShooting = true }.Run();
        Assert.True(pc.isRunningShoot && stops == 1);
        // A touch left of Centre while running aims the IK at limitTarget rather than aimTarget.
        EasyTouch.FireTouchStart(new Vector2(200, 540));
        Assert.Same(pc.limitTarget, pc.thisAimIK.solver.target);
        // Running, the gun aims along the player's right.
        EngineHost.Step();
        Assert.True(pc.thisAimIK.solver.axis == Vector3.right);
    }

    [Fact]
    public void BulletHoleFollowsPartHitOrElseLastTarget()
    {
        Player();
        var hurt = Hurt(Box("Head", Enemy, 10));
        Box("Grass", Scenery, 20, tag: "Grass");
        // Near faces: head 9.5, grass 19.5, wall 29.5, crate 39.5.
        Box("Wall", Scenery, 30);
        var crate = Box("Crate", Destroyable, 40, tag: "Cement").AddComponent<Killable>();
        var holes = Listen("SpawnBulletHole", "SpawnGrassBulletHole", "SpawnCementBulletHole");
        // Each landing deals (int)z damage: 9.5 gives 9 to the head and the last 50 gives 50,
        // while the first 50 comes before any hit and hurts nothing.
        foreach (float z in new[] { 50f, 19.5f, 39.5f, 29.5f, 9.5f, 50f }) Arrive(z, (int)z);
        Assert.Equal(new[] { 9, 50 }, hurt);
        // The crate's Killable takes 39 from the landing at 39.5 and is expected to be
        // deactivated.
        Assert.False(crate.gameObject.activeSelf);
        // The first shot finds nothing yet; the untagged wall gets no hole; at z 50, with nothing near, the head hit last is hit.
        Assert.Equal(new[] { "SpawnGrassBulletHole" + Z(19.5f), "SpawnCementBulletHole" + Z(39.5f), "SpawnBulletHole" + Z(9.5f), "SpawnBulletHole" + Z(50) }, holes);
    }

    [Fact]
    public void EmptyWeaponDryFiresUntilReloaded()
    {
        var pc = Player();
        // One round, so a single shot empties the gun.
        var rifle = Gun("Rifle", maxAmmo: 1);
        Equip(pc, 0, rifle);
        var reloader = P<WeaponReloader>("PlayerWeaponReloader");
        var canReload = new ReloadConditionalTask { weaponReloader = reloader };
        var empty = new OutOfAmmoChecker { weaponReloader = reloader };
        // A full gun cannot reload.
        Assert.False(canReload.Check(pc));
        Shoot(pc);
        Assert.True(empty.Check(pc) && canReload.Check(pc));
        var dry = Listen("OutOfAmmoAnim");
        // An empty gun sends the dry-fire message once and spawns no bullet, so the count stays at
        // 1.
        Shoot(pc);
        Assert.Equal((1, 1), (dry.Count, Spawned()));
        // Reloading through the same blackboard entry refills the gun, after which a shot spawns a
        // second bullet.
        new ReloadActionTask { reloader = reloader }.Run(pc);
        Assert.False(empty.Check(pc));
        Shoot(pc);
        Assert.Equal(2, Spawned());
    }

    [Fact]
    public void ContinuousFireRecoilsAndStopEndsLoopSound()
    {
        var pc = Player();
        var rifle = Gun("Rifle");
        Equip(pc, 0, rifle);
        var shooter = pc.Shooter();
        var stops = new List<string>();
        shooter.onStopContinuousShoot.AddListener(stops.Add);
        int recoils = 0;
        shooter.onRecoil.AddListener(() => recoils++);
        var flashes = Listen("SpawnMuzzleFlash");
        // Two continuous shots: each recoils, flashes and spawns a bullet, taking ammo from 30 to
        // 28.
        for (int i = 0; i < 2; i++) new ShootContinuouslyActionTask { weaponShooter = shooter, weaponType = rifle.weaponType }.Run();
        new ShootProjectileActionTask { weaponShooter = shooter }.Run();
        // The projectile shot only flashed the muzzle.
        Assert.Equal((2, 3, 2, 28), (recoils, flashes.Count, Spawned(), rifle.currentAmmo));
        // Stopping ends holding and reports the gun's name to onStopContinuousShoot.
        new StopShootingActionTask { weaponShooter = shooter }.Run();
        Assert.False(shooter.isHolding);
        Assert.Equal(new[] { "Rifle" }, stops);
    }

    [Fact]
    public void EquipWiresTheAcquiredWeapon()
    {
        // Set before the player exists; it is the 5 added when the shotgun is refilled below.
        WorldVariableTracker.GetWorldVariable("BonusMaxAmmo").CurrentIntValue = 5;
        var pc = Player();
        var guns = new[] { Gun("Pistol"), Gun("Rifle"), Gun("Shotgun"), Gun("Smg"), Gun("Grenade", 4) };
        // The shotgun starts empty so its refill on pickup is visible.
        guns[2].currentAmmo = 0;
        var e = Equip(pc, 0, guns);
        Assert.Same(guns[0].playerShotController, pc.Shooter().playerShotController);
        // The pistol's 0.25 s rate has replaced the 0.5 s that Player() set.
        Assert.Equal(0.25f, pc.currentFireRate);
        // Picking up slot 2 hides the pistol, moves the muzzle onto the shotgun, refills it to
        // maxAmmo 30 plus bonus 5 = 35 and sets CurrentWeapon to 2.
        MessageDispatcher.SendMessageData("WeaponAcquired", 2);
        Assert.False(guns[0].gameObject.activeSelf);
        Assert.Same(guns[2].transform, e.muzzlePosition.parent);
        Assert.Equal((35, 2), (guns[2].currentAmmo, WorldVariableTracker.GetWorldVariable("CurrentWeapon").CurrentIntValue));
        var grenade = Listen("GrenadeThrow");
        // The grenade, weaponID 4, is expected to be thrown on pickup, sending one GrenadeThrow.
        MessageDispatcher.SendMessageData("WeaponAcquired", 4);
        Assert.Single(grenade);
    }

    [Fact]
    public void TimedWeaponFlashesThenExpiresToSlotZero()
    {
        var pc = Player();
        // Only the shotgun is timed, at 8 s, and it is the one equipped.
        var guns = new[] { Gun("Pistol"), Gun("Shotgun", duration: 8) };
        var e = Equip(pc, 1, guns);
        int flashes = 0;
        // The last five seconds of 8 begin at 3 s, so there are no flashes by 2.9 s and some by
        // 3.4 s.
        e.LastFiveSeconds.AddListener(() => flashes++);
        var outOfAmmo = Listen("OutOfAmmo");
        var expired = new WeaponEquipConditionalTask { playerEquip = e };
        EngineHost.Run(2.9f);
        Assert.Equal(0, flashes);
        EngineHost.Run(0.5f);
        Assert.True(flashes > 0 && !expired.Check(pc));
        // By 8.1 s the shotgun has expired and a single OutOfAmmo message carrying true went out.
        EngineHost.Run(4.7f);
        Assert.True(expired.Check(pc));
        Assert.Equal(new[] { "OutOfAmmoTrue" }, outOfAmmo);
        // WeaponEquipTask falls back to slot 0, hiding the shotgun and clearing the expired state.
        new WeaponEquipTask { playerEquip = e }.Run(pc);
        Assert.Same(guns[0], e.currentWeapon);
        Assert.False(guns[1].gameObject.activeSelf || expired.Check(pc));
        // A pickup over a timed weapon takes no flash nor expiry from it.
        MessageDispatcher.SendMessageData("WeaponAcquired", 1);
        MessageDispatcher.SendMessageData("WeaponAcquired", 0);
        // The counter is reset so only flashes after the two pickups count; 9 s runs past the 8 s
        // duration.
        flashes = 0;
        EngineHost.Run(9f);
        Assert.Equal((0, 1), (flashes, outOfAmmo.Count));
    }

    [Fact]
    public void AimIKAxisFollowsCharacterForward()
    {
        var ik = Make<AimIK>();
        (ik.solver.transform, ik.transform.rotation) = (ik.transform, Quaternion.Euler(0, 90, 0));
        // The overrider ties the IK to a character left at the identity rotation.
        Fill(Make<AimIKAxisSolverOverrider>(), ("aimIK", ik), ("character", new GameObject("Character").transform));
        EngineHost.Step();
        // The character's forward, (0,0,1), in the local space of a transform turned 90° about y
        // is (-1,0,0).
        Assert.True(ik.solver.axis == new Vector3(-1, 0, 0));
    }

    [Fact]
    public void SwitchTasksSetWhatTheyAreGiven()
    {
        var go = new GameObject("Rig");
        var (aiming, look, aim) = (go.AddComponent<RootMotion.Demos.SimpleAimingSystem>(), go.AddComponent<LookAtIK>(), go.AddComponent<AimIK>());
        // Disable and then enable switch all three components together.
        new DisableAimingScriptActionTask { scriptContainer = aiming, lookAtContainer = look, aimIKContainer = aim }.Run();
        Assert.False(aiming.enabled || look.enabled || aim.enabled);
        new EnableableAimingScriptActionTask { scriptContainer = aiming, lookAtContainer = look, aimIKContainer = aim }.Run();
        Assert.True(aiming.enabled && look.enabled && aim.enabled);
        var (collider, dust) = (go.AddComponent<BoxCollider>(), Make<ParticleSystem>());
        // isCollision false turns the listed colliders off; isPlayParticles false deactivates the
        // dust object.
        new ColliderController { playerCollider = new List<Collider> { collider }, isCollision = false }.Run();
        new RunningActionTask { runningParticle = dust, isPlayParticles = false }.Run();
        Assert.False(collider.enabled || dust.gameObject.activeSelf);
        GameObject n = new GameObject("N"), d = new GameObject("D");
        new TagTargets { normalTarget = n, destructiveTarget = d }.Run();
        Assert.Equal(("NormalTarget", "DestructiveTarget"), (n.tag, d.tag));
        // UntagTargets clears both tags; the running task then tags what it is given, the rig as
        // normal and n as destructive, leaving d untagged.
        new UntagTargets { normalTarget = n, destructiveTarget = d }.Run();
        new RunningTargetTask { normalTarget = go, destructiveTarget = n, isRunningEnable = true }.Run();
        Assert.Equal(("NormalTarget", "DestructiveTarget", "Untagged"), (go.tag, n.tag, d.tag));
    }

    [Fact]
    public void SpawnedObjectFillsTaggedBlackboard()
    {
        var bb = new GameObject("FSM") { tag = "PlayerFSM" }.AddComponent<Blackboard>();
        // Drop starts as the FSM object itself, so a change to the spawned copy is visible.
        bb["Drop"] = bb.gameObject;
        var prefab = EngineHost.MarkPrefab(new GameObject("Drop"));
        // The assigner finds the blackboard by the PlayerFSM tag and writes the variable Drop.
        Fill(prefab.AddComponent<BlackboardVariableAssigner>(), ("fsmTag", "PlayerFSM"), ("variableName", "Drop"));
        Make<PoolBoss>();
        // The spawned instance, not the prefab, is expected in Drop.
        Assert.Same(PoolBoss.Spawn(prefab.transform, Vector3.zero, Quaternion.identity, null).gameObject, bb["Drop"]);
    }
}
