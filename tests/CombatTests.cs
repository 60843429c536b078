/*
 * Drives shooting, reloading, hostages, grenades, item drops and kill events through their
 * components and checks what they report on MessageDispatcher. CombatScene builds the scene
 * pieces: Prefab marks a GameObject as a prefab, Load sets private fields before a component
 * wakes, and Listen gathers message Data in arrival order. Each test gets its own PoolBoss, and
 * spawned bullets and drops show up as its children, read back by child index.
 */
using System.Collections.Generic;
using com.ootii.Messages;
using DarkTonic.CoreGameKit;
using DarkTonic.MasterAudio;
using DoozyUI;
using Probinsyano2;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.CombatScene;

namespace Game.Tests
{
    /// <summary>Scene helpers of the combat, health and VFX tests.</summary>
    static class CombatScene
    {
        /// <summary>
        /// The list fills as messages of this type are sent, one entry per message holding its
        /// Data, so tests compare count and payload together.
        /// </summary>
        public static List<object> Listen(string type)
        {
            var got = new List<object>();
            MessageDispatcher.AddListener(type, m => got.Add(m.Data));
            return got;
        }

        public static GameObject Prefab(string name) { return EngineHost.MarkPrefab(new GameObject(name)); }

        /// <summary>A new object with T whose fields are set before its Awake and OnEnable, as the scene loader does.</summary>
        public static T Load<T>(string name, params (string field, object value)[] fields) where T : Component
        {
            // Unity runs Awake and OnEnable of a component added to an inactive GameObject only
            // once it is activated, so the fields Fill sets are in place when they run.
            var go = new GameObject(name);
            go.SetActive(false);
            var c = Fill(go.AddComponent<T>(), fields);
            go.SetActive(true);
            return c;
        }

        public static T Fill<T>(T c, params (string field, object value)[] fields)
        {
            foreach (var f in fields) EngineHost.Set(c, f.field, f.value);
            return c;
        }
    }

    public class CombatTests : EngineTest
    {
        readonly PoolBoss pool;

        /// <summary>
        /// xUnit builds a new instance of the class for each test, so every test starts with its
        /// own PoolBoss.
        /// </summary>
        public CombatTests() { pool = Make<PoolBoss>("PoolBoss"); }

        /// <summary>
        /// The Killable's attack points are what the arrival message reports; the listener gets a
        /// particle trail and the play-delay flag by field name.
        /// </summary>
        GameObject PlayerBullet(int attack, bool playDelay)
        {
            var prefab = Prefab("Bullet");
            prefab.AddComponent<Killable>().atckPoints.Value = attack;
            var listener = prefab.AddComponent<BulletKillableListener>();
            EngineHost.Set(listener, "bulletTrail", prefab.AddComponent<ParticleSystem>());
            EngineHost.Set(listener, "isPlayDelay", playDelay);
            return prefab;
        }

        [Fact]
        public void PlayerShotFliesToTargetThenReportsItsAttackPoints()
        {
            var points = Listen("BulletPoints");
            var arrived = Listen("BulletArrived");
            var target = new Vector3(0f, 0f, 10f);
            Make<PlayerShotController>().Fire(target, Vector3.zero, PlayerBullet(7, false), 20f);
            Transform bullet = pool.transform.GetChild(0);
            Assert.Equal(new object[] { target }, points);

            // The target is 10 units away. Arrival is expected after 0.4 s and by 0.6 s, when the
            // bullet reports its 7 attack points, is inactive and rests exactly on the target.
            EngineHost.Run(0.4f);
            Assert.Empty(arrived);
            EngineHost.Run(0.2f);
            Assert.Equal(new object[] { 7 }, arrived);
            Assert.False(bullet.gameObject.activeSelf);
            Assert.True(bullet.position == target);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void BulletTrailPlaysAfterSpawnOnlyWithPlayDelay(bool playDelay)
        {
            Make<PlayerShotController>().Fire(new Vector3(0f, 0f, 10f), Vector3.zero, PlayerBullet(1, playDelay), 10f);
            var trail = pool.transform.GetChild(0).GetComponent<ParticleSystem>();
            // One step after firing, the trail plays only with a play delay; 1.1 s later it has
            // stopped in both cases.
            EngineHost.Step();
            Assert.Equal(playDelay, trail.isPlaying);
            EngineHost.Run(1.1f);
            Assert.False(trail.isPlaying);
        }

        [Fact]
        public void EnemyShotHittingRockCoverLeavesRockBulletHole()
        {
            // Naming layer 8 HidingArea puts the rock, with its box collider, on the cover layer
            // the enemy bullet reacts to.
            LayerMask.SetLayerName(8, "HidingArea");
            var prefab = Prefab("EnemyBullet");
            prefab.AddComponent<Killable>();
            prefab.AddComponent<SphereCollider>().isTrigger = true;
            prefab.AddComponent<EnemyBulletKillable>();
            var rock = Make<Killable>("Rock Cover");
            rock.hitPoints.Value = 100;
            rock.gameObject.layer = 8;
            rock.gameObject.AddComponent<BoxCollider>();
            rock.transform.position = new Vector3(0f, 0f, 10f);
            // The deflect prefab joins the pool's items; by 1.1 s a copy of it with the same name
            // is expected as the VFXSpawner's first child.
            pool.poolItems.Add(Prefab("ap2_hiding_rock deflect").transform);
            var vfx = Make<VFXSpawner>();

            Transform bullet = Make<ShotController>().Fire(rock.transform.position, Vector3.zero, prefab, 10f, 0f);
            Assert.Same(pool.transform, bullet.parent);
            EngineHost.Run(1.1f);
            Assert.Equal("ap2_hiding_rock deflect", vfx.transform.GetChild(0).name);
            Assert.False(bullet.gameObject.activeSelf);
        }

        [Fact]
        public void EnemyShotEndsScatteredAroundTarget()
        {
            var target = new Vector3(0f, 0f, 10f);
            // With 2 as the last argument the shot still ends on the target's z plane, but within
            // 2 units of it on x and y and not on the target itself.
            Transform bullet = Make<ShotController>().Fire(target, Vector3.zero, Prefab("EnemyBullet"), 10f, 2f);
            EngineHost.Run(1.2f);
            Vector3 end = bullet.position;
            Assert.Equal(10f, end.z, 3);
            Assert.InRange(end.x, -2f, 2f);
            Assert.InRange(end.y, -2f, 2f);
            Assert.False(end == target);
        }

        [Theory]
        [InlineData("HidingArea", "Big ROCK", "SpawnCementHidingPlaceBulletHole")]
        [InlineData("HidingArea", "Crate", "SpawnHidingPlaceBulletHole")]
        [InlineData("Player", "Player", "SpawnHidingPlaceBulletHole")]
        [InlineData("Default", "Wall", null)]
        public void EnemyBulletHoleDependsOnWhatItHit(string layer, string name, string expected)
        {
            // Layers 8 and 9 are named so NameToLayer can place the hit object; Default is Unity's
            // built-in layer 0.
            LayerMask.SetLayerName(8, "HidingArea");
            LayerMask.SetLayerName(9, "Player");
            var got = new List<string>();
            foreach (string type in new[] { "SpawnCementHidingPlaceBulletHole", "SpawnHidingPlaceBulletHole" })
                MessageDispatcher.AddListener(type, m => got.Add(m.Type));
            var bullet = Make<Killable>("EnemyBullet");
            bullet.gameObject.AddComponent<EnemyBulletKillable>();
            var hit = Make<Killable>(name);
            hit.gameObject.layer = LayerMask.NameToLayer(layer);

            // The expected message follows from layer and name. On HidingArea, Big ROCK asks for a
            // cement hole and Crate for a plain one. The Player layer also gets a plain hole, and
            // a Default wall gets none.
            bullet.TakeDamage(1, hit);
            Assert.Equal(expected == null ? new string[0] : new[] { expected }, got);
        }

        WeaponReloader Weapon(int maxAmmo, int bonus, int ammo)
        {
            var weapon = Make<WeaponReloader>("Rifle");
            weapon.weaponType = ScriptableObject.CreateInstance<WeaponType>();
            weapon.weaponType.maxAmmo = maxAmmo;
            weapon.BonusAmmo = bonus;
            weapon.currentAmmo = ammo;
            return weapon;
        }

        GameObject ReloadBanner(out Button button)
        {
            // The banner carries UIElement name Banner and category Reload and starts hidden; the
            // handler gets its button and image before it wakes.
            var banner = Make<UIElement>("ReloadBanner");
            banner.elementName = "Banner";
            banner.elementCategory = "Reload";
            banner.gameObject.SetActive(false);
            button = Make<Button>();
            Load<ReloadBannerHandler>("Hud", ("reloadButton", button), ("buttonImage", button.gameObject.AddComponent<Image>()));
            return banner.gameObject;
        }

        [Fact]
        public void LastRoundShowsReloadBannerAndReloadRefillsWithBonusAmmo()
        {
            var banner = ReloadBanner(out Button button);
            var outOfAmmo = Listen("OutOfAmmo");
            var weapon = Weapon(30, 5, 1);

            // Spending the last round leaves the weapon out of ammo: the banner shows with its
            // button not interactable, and the out-of-ammo sound plays.
            MessageDispatcher.SendMessage("RemoveAmmo");
            Assert.True(weapon.isOutOfAmmo);
            Assert.True(banner.activeSelf);
            Assert.False(button.interactable);
            Assert.Contains("Wep_OutOfAmmo", MasterAudio.PlayingSounds);

            // Reload fills to the type's 30 plus the weapon's 5 bonus, giving 35. OutOfAmmo was
            // sent with true when the ammo ran out and false after the reload.
            weapon.Reload();
            Assert.Equal(35, weapon.currentAmmo);
            Assert.False(weapon.isOutOfAmmo);
            Assert.False(banner.activeSelf);
            Assert.Equal(new object[] { true, false }, outOfAmmo);
        }

        [Fact]
        public void OnlyEnabledWeaponSpendsAmmoAndUnlimitedNeverRunsOut()
        {
            // A maxAmmo of -1 is the unlimited case: two shots from one round leave it with ammo,
            // while the disabled weapon keeps its 30.
            var unlimited = Weapon(-1, 0, 1);
            var holstered = Weapon(30, 0, 30);
            holstered.enabled = false;
            MessageDispatcher.SendMessage("RemoveAmmo");
            MessageDispatcher.SendMessage("RemoveAmmo");
            Assert.False(unlimited.isOutOfAmmo);
            Assert.Equal(30, holstered.currentAmmo);
        }

        [Fact]
        public void TutorialBannerShowsOnlyForTutorialEventAndTakesTaps()
        {
            // In the Tutorial level the plain show event is ignored, the tutorial event shows the
            // banner and enables its button, and the hide event leaves it up.
            MadLevelManager.MadLevel.currentLevelName = "Tutorial";
            var banner = ReloadBanner(out Button button);
            button.interactable = false;

            MessageDispatcher.SendMessage(MessageEvents.SHOW_RELOAD);
            Assert.False(banner.activeSelf);
            MessageDispatcher.SendMessage(MessageEvents.SHOW_TUTORIAL_RELOAD);
            Assert.True(banner.activeSelf && button.interactable);
            MessageDispatcher.SendMessage(MessageEvents.HIDE_RELOAD);
            Assert.True(banner.activeSelf);
        }

        [Fact]
        public void SectorEndHidesReloadBanner()
        {
            var banner = ReloadBanner(out _);
            MessageDispatcher.SendMessage(MessageEvents.SHOW_RELOAD);
            MessageDispatcher.SendMessage(MessageEvents.SECTOR_FINISHED);
            Assert.False(banner.activeSelf);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void HostageReachingDespawnerReturnsToPool(bool onHostageLayer)
        {
            LayerMask.SetLayerName(10, "Hostage");
            var prefab = Prefab("Hostage");
            // The Body child sits either on the Hostage layer or on layer 0, which the despawner
            // is expected to ignore.
            var body = new GameObject("Body") { layer = onHostageLayer ? LayerMask.NameToLayer("Hostage") : 0 };
            body.transform.SetParent(prefab.transform);
            body.AddComponent<BoxCollider>();
            var exit = Make<BoxCollider>("Exit");
            exit.isTrigger = true;
            exit.gameObject.AddComponent<HostageDespawner>();

            // Spawned under the PoolBoss, as SpawnHostageWave does.
            Transform hostage = PoolBoss.Spawn(prefab.transform, new Vector3(0f, 0f, 5f), Quaternion.identity, PoolBoss.Trans);
            // One step at z = 5, clear of the exit trigger at the origin, leaves the hostage
            // active. Moved onto the trigger, it is put away only when its body is on the Hostage
            // layer.
            EngineHost.Step();
            Assert.True(hostage.gameObject.activeSelf);
            hostage.position = Vector3.zero;
            EngineHost.Step();
            Assert.Equal(!onHostageLayer, hostage.gameObject.activeSelf);
        }

        [Fact]
        public void GrenadeArcsToLandingPointExplodesAndReturnsToHand()
        {
            Transform hand = new GameObject("Hand").transform, thrown = new GameObject("Thrown").transform;
            Transform arc = new GameObject("Arc").transform, land = new GameObject("Land").transform;
            land.position = new Vector3(4f, 0f, 2f);
            var trail = Make<TrailRenderer>("Trail");
            // Arc and Land are the two waypoints, wayPoints is an array of two positions, and Hand
            // is both the start and the original parent.
            var grenade = Load<GrenadeThrow>("Grenade", ("grenadeTrail", trail), ("grenadeWayPoint", new[] { arc, land }),
                ("wayPoints", new Vector3[2]), ("startPosition", hand), ("ThrowParent", thrown), ("OriginalParent", hand));
            int exploded = 0;
            EngineHost.Get<UnityEngine.Events.UnityEvent>(grenade, "OnGrenadeExploded").AddListener(() => exploded++);
            var done = Listen("GrenadeExploded");
            pool.poolItems.Add(Prefab("ap2_grenade_explode").transform);
            var vfx = Make<VFXSpawner>();
            grenade.transform.SetParent(hand);
            EngineHost.Step();
            Assert.False(trail.enabled);

            grenade.ThrowGrenade();
            Assert.Same(thrown, grenade.transform.parent);
            // The arc point is expected midway between the hand at the origin and the landing
            // point (4, 0, 2), raised 2.5, which gives (2, 2.5, 1).
            Assert.True(arc.position == new Vector3(2f, 2.5f, 1f));
            Assert.True(trail.enabled);
            EngineHost.Run(0.5f);
            Assert.Equal(0, exploded);
            // No explosion is expected by 0.5 s. By 0.85 s the blast stands on the landing point
            // pitched -90 degrees, event and message have each fired once, the trail is off and
            // the grenade is back in the hand.
            EngineHost.Run(0.35f);

            Transform blast = vfx.transform.GetChild(0);
            Assert.True(blast.position == land.position);
            Assert.True(Quaternion.Angle(blast.rotation, Quaternion.Euler(-90f, 0f, 0f)) < 0.01f);
            Assert.Equal((1, 1), (exploded, done.Count));
            Assert.False(trail.enabled);
            Assert.Same(hand, grenade.transform.parent);
            Assert.True(grenade.transform.position == hand.position);
        }

        /// <summary>
        /// Every row gets weight 1, so only category weight and modifier differ between entries.
        /// </summary>
        static ItemDropTable Table(params (GameObject prefab, float categoryWeight, float modifier)[] entries)
        {
            var table = ScriptableObject.CreateInstance<ItemDropTable>();
            var rows = new ItemDropTableEntry[entries.Length];
            for (int i = 0; i < entries.Length; i++)
            {
                rows[i] = new ItemDropTableEntry();
                EngineHost.Set(rows[i], "prefab", entries[i].prefab);
                EngineHost.Set(rows[i], "categoryWeight", entries[i].categoryWeight);
                EngineHost.Set(rows[i], "weight", 1f);
                EngineHost.Set(rows[i], "categoryWeightModifier", entries[i].modifier);
            }
            EngineHost.Set(table, "table", rows);
            return table;
        }

        ItemDropper Dropper(ItemDropTable table)
        {
            var drop = new GameObject("DropPoint").transform;
            drop.position = new Vector3(1f, 0f, 4f);
            return Load<ItemDropper>("Enemy", ("dropTable", table), ("dropSpawnPosition", drop));
        }

        string[] Dropped()
        {
            // Names of the pool's children in child order, which the drop tests expect to follow
            // the order of the drops.
            var names = new string[pool.transform.childCount];
            for (int i = 0; i < names.Length; i++) names[i] = pool.transform.GetChild(i).name;
            return names;
        }

        [Fact]
        public void DropSpawnsTablePickAtDropPointAndSetTableLastsUntilReset()
        {
            var dropper = Dropper(Table((Prefab("Medkit"), 1f, 0f)));
            dropper.DropRandomItem();
            Assert.True(pool.transform.GetChild(0).position == new Vector3(1f, 0f, 4f));

            // SetDropTable swaps the table for later drops and ResetDropTable brings back the one
            // loaded at start, so the drops are Medkit, Grenade, Medkit.
            dropper.SetDropTable(Table((Prefab("Grenade"), 1f, 0f)));
            dropper.DropRandomItem();
            dropper.ResetDropTable();
            dropper.DropRandomItem();
            Assert.Equal(new[] { "Medkit", "Grenade", "Medkit" }, Dropped());
        }

        [Fact]
        public void BonusPowerupChanceTurnsEmptyDropsIntoPowerups()
        {
            // The power-up has no weight of its own: only the world variable's percent gives it one.
            var dropper = Dropper(Table((Prefab("Powerup"), 0f, 1f), (null, 1f, 0f)));
            // With no bonus the empty row, with category weight 1 against the power-up's 0, is the
            // only row with any chance, so nothing spawns.
            dropper.DropRandomItem();
            Assert.Empty(Dropped());

            // A huge percent makes the power-up's modified weight dwarf the empty row's 1, so the
            // next drop is expected to be the power-up.
            WorldVariableTracker.GetWorldVariable("BonusPowerupChance").CurrentFloatValue = 1000000f;
            dropper.DropRandomItem();
            Assert.Equal(new[] { "Powerup" }, Dropped());
        }

        [Fact]
        public void KillableListenerCustomRaisesKillEventsAndForgetsThemOnRespawn()
        {
            var prefab = Prefab("Enemy");
            prefab.AddComponent<Killable>();
            // The prefab's own wiring (as in the Inspector) stays through every respawn.
            int dispatched = 0;
            prefab.AddComponent<KillableListenerCustom>().OnHealthDepleted.AddListener(() => dispatched++);
            // Spawned under the pool so the second Spawn can hand back this same instance once it
            // is despawned.
            Transform enemy = PoolBoss.Spawn(prefab.transform, Vector3.zero, Quaternion.identity, pool.transform);
            var listener = enemy.GetComponent<KillableListenerCustom>();
            int killed = 0, despawned = 0;
            listener.OnHealthDepleted.AddListener(() => killed++);
            listener.OnDespawning.AddListener(() => despawned++);

            // One point of damage kills it: both events fire once on the instance listeners, and
            // the instance is despawned.
            enemy.GetComponent<Killable>().TakeDamage(1);
            Assert.Equal((1, 1), (killed, despawned));
            Assert.False(enemy.gameObject.activeSelf);

            // After the respawn the listeners added to the instance stay silent, while the
            // prefab's wiring counts both deaths.
            Assert.Same(enemy, PoolBoss.Spawn(prefab.transform, Vector3.zero, Quaternion.identity, pool.transform));
            enemy.GetComponent<Killable>().TakeDamage(1);
            Assert.Equal((1, 1, 2), (killed, despawned, dispatched));
        }
    }
}
