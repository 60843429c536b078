/*
 * Checks the effect, UI and camera components that respond to MessageDispatcher messages or direct
 * calls. Effects are spawned through PoolBoss, timed fades and zooms are run out with EngineHost,
 * and the resulting transforms, colours and active flags are asserted. Each test builds its own
 * PoolBoss in the constructor, and PoolItem registers every effect prefab with that pool before
 * anything spawns it. Spawned effects are then found either as children of the pool, or as
 * children of the spawner, gun part or aura point they were attached to.
 */
using com.ootii.Messages;
using Com.LuisPedroFonseca.ProCamera2D;
using DarkTonic.CoreGameKit;
using Probinsyano2;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.CombatScene;

namespace Game.Tests
{
    public class VfxTests : EngineTest
    {
        /// <summary>
        /// xUnit builds a new VfxTests instance for every test, so each test gets its own PoolBoss
        /// object named PoolBoss.
        /// </summary>
        readonly PoolBoss pool;

        public VfxTests() { pool = Make<PoolBoss>("PoolBoss"); }

        /// <summary>
        /// Adds a fresh prefab of this name to the pool's item list so PoolBoss can spawn it by
        /// that name.
        /// </summary>
        GameObject PoolItem(string name)
        {
            var prefab = Prefab(name);
            pool.poolItems.Add(prefab.transform);
            return prefab;
        }

        [Theory]
        [InlineData("SpawnBulletHole", "bullethit_VFX", -0.2f)]
        [InlineData("SpawnBambooBulletHole", "hit_bamboo", -0.5f)]
        [InlineData("SpawnCementBulletHole", "hit_rock", -0.5f)]
        [InlineData("SpawnGrassBulletHole", "hit_grass", -0.5f)]
        [InlineData("SpawnHidingPlaceBulletHole", "bullethithidingplace_VFX", 0f)]
        [InlineData("SpawnCementHidingPlaceBulletHole", "ap2_hiding_rock deflect", 0f)]
        [InlineData("SpawnProjectileExplosion", "redbullethit_VFX", -0.1f)]
        public void HitMessageSpawnsItsEffectPulledTowardCamera(string message, string effect, float zOffset)
        {
            // Each hit message is sent with only a world point as data; the spawner puts the
            // effect under its own transform.
            PoolItem(effect);
            var vfx = Make<VFXSpawner>();
            MessageDispatcher.SendMessageData(message, new Vector3(1f, 2f, 3f));
            Transform spawned = vfx.transform.GetChild(0);
            Assert.Equal(effect, spawned.name);
            // The point keeps x and y and adds the offset to z: for SpawnBambooBulletHole, 3 +
            // (-0.5) gives z = 2.5, and the hiding-place hits use no offset.
            Assert.True(spawned.position == new Vector3(1f, 2f, 3f + zOffset));
        }

        [Theory]
        [InlineData("SpawnMuzzleFlash", "muzzleshot_VFX")]
        [InlineData("SpawnBulletShell", "ap2_bullet shell")]
        public void GunEffectSpawnsOnTheGunPartAndFollowsIt(string message, string effect)
        {
            PoolItem(effect);
            Make<VFXSpawner>();
            var muzzle = new GameObject("Muzzle").transform;
            muzzle.position = new Vector3(0f, 1f, 2f);
            // Here the message data is the gun part's Transform instead of a point, and the effect
            // becomes its child at its position, so it moves with the part.
            MessageDispatcher.SendMessageData(message, muzzle);
            Assert.Equal(effect, muzzle.GetChild(0).name);
            Assert.True(muzzle.GetChild(0).position == muzzle.position);
        }

        [Theory]
        [InlineData("ComboBulletsUsed", "ComboBulletsDeactivated", "ap2_bullet")]
        [InlineData("ArmorUsed", "ArmorDeactivated", "ap2_defense")]
        [InlineData("FirstAidUsed", null, "ap2_heal")]
        public void PowerupAuraShowsOnPlayerUntilDeactivated(string used, string deactivated, string effect)
        {
            PoolItem(effect);
            var aura = new GameObject("AuraPoint").transform;
            aura.position = new Vector3(0f, 1.5f, 0f);
            Make<VFXSpawner>().auraPosition = aura;

            MessageDispatcher.SendMessage(used);
            Transform spawned = aura.GetChild(0);
            Assert.Equal(effect, spawned.name);
            Assert.True(spawned.position == aura.position);
            // FirstAidUsed has no matching deactivation message, so for the heal aura only the
            // spawn is checked.
            if (deactivated == null) return;
            MessageDispatcher.SendMessage(deactivated);
            Assert.False(spawned.gameObject.activeSelf);
        }

        /// <summary>A pool item with its particle system and VFXCleanup, as the effect prefabs carry them.</summary>
        void Effect(string name, bool manual)
        {
            var prefab = PoolItem(name);
            // A 2 s duration gives the timed cleanup a known end; Fill writes the private fields
            // that the prefabs would otherwise hold.
            var system = Fill(prefab.AddComponent<ParticleSystem>(), ("duration", 2f));
            Fill(prefab.AddComponent<VFXCleanup>(), ("mySystem", system), ("isManualCleanup", manual));
        }

        VFXHandler Handler()
        {
            var handler = Make<VFXHandler>("Enemy");
            handler.transform.position = new Vector3(1f, 2f, 3f);
            // With yOffset 1 and xRotation 90, an effect made at the handler's (1, 2, 3) lands at
            // (1, 3, 3) with a 90-degree pitch.
            handler.yOffset = 1f;
            handler.xRotation = 90f;
            return handler;
        }

        [Fact]
        public void HandlerEffectFollowsItsObjectUntilManualCleanup()
        {
            Effect("smoke", true);
            var handler = Handler();
            handler.followObject = true;
            handler.CreateVFX("smoke");
            Transform smoke = pool.transform.GetChild(0);
            Assert.True(smoke.position == new Vector3(1f, 3f, 3f));
            Assert.True(Quaternion.Angle(smoke.rotation, Quaternion.Euler(90f, 0f, 0f)) < 0.01f);

            handler.transform.position = new Vector3(5f, 0f, 0f);
            // Three seconds is past the particle system's 2 s duration, yet the manual-cleanup
            // effect stays active and keeps following the handler with its y offset: (5, 0, 0)
            // becomes (5, 1, 0).
            EngineHost.Run(3f);
            Assert.True(smoke.position == new Vector3(5f, 1f, 0f));
            Assert.True(smoke.gameObject.activeSelf);
            handler.DoManualCleanup();
            Assert.False(smoke.gameObject.activeSelf);
        }

        [Fact]
        public void HandlerSpawnsHitEffectExactlyAtHitPoint()
        {
            Effect("blood", true);
            var handler = Handler();
            var hit = new GameObject("Head").transform;
            hit.position = new Vector3(0f, 4f, 1f);
            handler.SetHitPosition(hit);
            handler.CreateVFXFromHitPosition("blood");
            // From a hit position the effect lands exactly on the hit Transform at (0, 4, 1), with
            // no yOffset added.
            Assert.True(pool.transform.GetChild(0).position == hit.position);
        }

        [Fact]
        public void TiedEffectsCleanUpWhenTiedObjectGoesInactive()
        {
            Effect("fire", true);
            var handler = Handler();
            handler.CreateVFX("fire");
            var car = new GameObject("Car");
            handler.SetTiedObject(car);
            Transform fire = pool.transform.GetChild(0);
            // One frame with the car active leaves the fire on. After the car is deactivated, one
            // more frame is enough for the fire to be cleaned up.
            EngineHost.Step();
            Assert.True(fire.gameObject.activeSelf);
            car.SetActive(false);
            EngineHost.Step();
            Assert.False(fire.gameObject.activeSelf);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TimedEffectDespawnsAfterItsSystemEndsAndIgnoresManualCleanup(bool manual)
        {
            Effect("spark", manual);
            Transform spark = PoolBoss.Spawn("spark", Vector3.zero, Quaternion.identity, null);
            spark.GetComponent<VFXCleanup>().ManualCleanup();
            // A manual-cleanup spark is deactivated by ManualCleanup at once. A timed one ignores
            // the call and stays active.
            Assert.Equal(!manual, spark.gameObject.activeSelf);
            if (manual) return;

            // The timed spark is still active at exactly 2 s, its system's duration, and gone 0.1
            // s later.
            EngineHost.Run(2f);
            Assert.True(spark.gameObject.activeSelf);
            EngineHost.Run(0.1f);
            Assert.False(spark.gameObject.activeSelf);
        }

        UIFlicker Flicker(out Image image)
        {
            image = Make<Image>("Overlay");
            var flicker = Load<UIFlicker>("LowHealth", ("imageToFlicker", image), ("flickerTimeInterval", 3f),
                ("fadeInDuration", 0.5f), ("fadeOutDuration", 0.25f));
            // One frame is stepped so the flicker's start-up has run, which leaves its object
            // inactive and the image fully transparent.
            EngineHost.Step();
            return flicker;
        }

        [Fact]
        public void FlickerStartsHiddenThenFadesInAndOut()
        {
            var flicker = Flicker(out Image image);
            Assert.False(flicker.gameObject.activeSelf);
            Assert.Equal(0f, image.color.a);

            flicker.PlayFlickerImage();
            Assert.True(flicker.gameObject.activeSelf);
            EngineHost.Run(0.5f);
            Assert.True(image.color.a > 0.95f);
            // The 0.25 s fade-out plus a 0.1 s margin brings the total to 0.85 s, and by then the
            // alpha is back to 0.
            EngineHost.Run(0.35f);
            Assert.Equal(0f, image.color.a);
        }

        [Fact]
        public void FadeInStayFlickersEachIntervalUntilReset()
        {
            var flicker = Flicker(out Image image);
            flicker.TurnOnImage();
            flicker.FadeInStay();
            EngineHost.Run(0.5f);
            Assert.True(image.color.a > 0.95f);
            // By 1.6 s it has faded out. By 3.5 s, one 3 s interval plus the 0.5 s fade-in, it is
            // fully visible again.
            EngineHost.Run(1.1f);
            Assert.Equal(0f, image.color.a);
            EngineHost.Run(1.9f);
            Assert.True(image.color.a > 0.95f);

            flicker.ResetFlicker();
            EngineHost.Run(0.6f);
            Assert.Equal(0f, image.color.a);
            Assert.False(flicker.gameObject.activeSelf);
            // Three more seconds, a whole interval, with alpha still 0 shows that the reset also
            // stopped the repeating flicker.
            EngineHost.Run(3f);
            Assert.Equal(0f, image.color.a);
        }

        CameraHandler CameraRig(out ProCamera2D proCamera, out CameraFit fit)
        {
            var camera = Make<Camera>("Main Camera");
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0f, 2f, -5f);
            proCamera = camera.gameObject.AddComponent<ProCamera2D>();
            fit = camera.gameObject.AddComponent<CameraFit>();
            // The zoom-in target is y 1, pitch 10, FOV 40 and the zoom-out target is y 3, pitch
            // 20, FOV 60, both reached over zoomSpeed 0.5 s from the start at (0, 2, -5).
            var rig = Fill(camera.gameObject.AddComponent<CameraHandler>(), ("proCamera", proCamera), ("cameraFit", fit),
                ("zoomSpeed", 0.5f), ("targetZoomSpeed", 1f), ("zoomInYPosition", 1f), ("zoomInXRotation", 10f),
                ("zoomInFOV", 40f), ("zoomOutYPosition", 3f), ("zoomOutXRotation", 20f), ("zoomOutFOV", 60f));
            // The rig is stepped once so it is set up before any message or zoom call.
            EngineHost.Step();
            return rig;
        }

        [Theory]
        [InlineData(MessageEvents.PLAYER_ARRIVED_STOP, 1f, 10f, 40f)]
        [InlineData(MessageEvents.PLAYER_RUN, 3f, 20f, 60f)]
        public void PlayerStopZoomsInAndRunZoomsOutWithCameraFitOff(string message, float y, float pitch, float fov)
        {
            var rig = CameraRig(out _, out CameraFit fit);
            rig.enabled = false;
            rig.enabled = true;   // still hears the player
            MessageDispatcher.SendMessage(message);
            // CameraFit is switched off as soon as the zoom message arrives and is turned back on
            // once the 0.5 s zoom ends, by 0.6 s.
            Assert.False(fit.enabled);

            EngineHost.Run(0.6f);
            Assert.True(fit.enabled);
            // Only y changes; x and z keep the rig's starting 0 and -5.
            Assert.True(rig.transform.position == new Vector3(0f, y, -5f));
            Assert.True(Quaternion.Angle(rig.transform.rotation, Quaternion.Euler(pitch, 0f, 0f)) < 0.01f);
            Assert.Equal(fov, Camera.main.fieldOfView);
        }

        [Fact]
        public void ZoomOnTargetPansThereWithoutProCameraAndBack()
        {
            var rig = CameraRig(out ProCamera2D proCamera, out _);
            var boss = new GameObject("Boss").transform;
            boss.position = new Vector3(4f, 0f, 10f);

            // No speed given: the pan takes targetZoomSpeed (1 s).
            rig.ZoomInOnTarget(boss, new Vector3(0f, 1f, -3f));
            Assert.False(proCamera.enabled);
            EngineHost.Run(0.5f);
            Assert.False(rig.transform.position == new Vector3(4f, 1f, 7f));
            EngineHost.Run(0.55f);
            Assert.True(rig.transform.position == new Vector3(4f, 1f, 7f));

            // The 0.5 s pan goes back to the pre-zoom position (0, 2, -5). ProCamera2D stays
            // disabled at 0.4 s and is enabled again only once the pan has finished.
            rig.ZoomOutOnTarget(0.5f);
            EngineHost.Run(0.4f);
            Assert.False(proCamera.enabled);
            EngineHost.Run(0.15f);
            Assert.True(rig.transform.position == new Vector3(0f, 2f, -5f));
            Assert.True(proCamera.enabled);
        }

        [Fact]
        public void ScaleEffectGrowsFromNothingAndShrinksBack()
        {
            var go = new GameObject("Enemy");
            go.transform.localScale = new Vector3(2f, 2f, 2f);
            var effect = go.AddComponent<SpawnScaleEffect>();

            effect.PlayScaleEffect();
            // The effect snaps the scale to zero at once, then grows it back to the object's own
            // (2, 2, 2) within 0.35 s; the reverse shrinks it to zero in the same time.
            Assert.True(effect.transform.localScale == Vector3.zero);
            EngineHost.Run(0.35f);
            Assert.True(effect.transform.localScale == new Vector3(2f, 2f, 2f));
            effect.PlayScaleEffectReverse();
            EngineHost.Run(0.35f);
            Assert.True(effect.transform.localScale == Vector3.zero);
        }

        [Fact]
        public void ShowAccessoryPunchesItsScaleAndSettles()
        {
            var accessory = new GameObject("Bandana");
            Load<AccessoriesDisplayHandler>("Armory", ("accessory", accessory));
            MessageDispatcher.SendMessage("ShowAccessory");
            // Early in the punch the scale overshoots past 1.5, then settles to the object's
            // original scale of one by 0.55 s.
            EngineHost.Run(0.1f);
            Assert.True(accessory.transform.localScale.x > 1.5f);
            EngineHost.Run(0.45f);
            Assert.True(accessory.transform.localScale == Vector3.one);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void DestructiveBulletPointerBobsUntilSavedAsSeen(bool show)
        {
            // With the ShowDestructiveBulletPointer pref saved as false, the pointer image starts
            // disabled and the holder does not move up. Otherwise the image is shown and the
            // holder rises above y = 10 within 0.2 s.
            if (!show) PlayerPrefsPlus.SetBool("ShowDestructiveBulletPointer", false);
            var pointer = Make<Image>("Pointer");
            var handler = Load<DestructiveBulletPointer>("PointerHolder", ("pointer", pointer));
            Assert.Equal(show, pointer.enabled);

            EngineHost.Run(0.2f);
            Assert.Equal(show, handler.transform.localPosition.y > 10f);
            // Once the holder is deactivated its local position stays where it was, so the bob
            // does not go on while it is hidden.
            handler.gameObject.SetActive(false);
            Vector3 stopped = handler.transform.localPosition;
            EngineHost.Run(0.2f);
            Assert.True(handler.transform.localPosition == stopped);
        }
    }
}
