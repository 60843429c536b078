/*
 * These tests check small game components one at a time on the engine host: time scale, the back
 * button, scene-count dispatch, survival across scene loads, singleton copies, real-time velocity,
 * per-axis positioning, damage forwarding, collider toggling, gacha ids, bullet forces, continue
 * costs, pseudo-random chances and list shuffling. Tests create components with Make, set
 * serialized fields by name through EngineHost.Set, and advance frames with Step or Run before
 * asserting.
 */
using System.Collections.Generic;
using System.Linq;
using GarleLin;
using Probinsyano2;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class SmallPartsTests : EngineTest
    {
        [Fact]
        public void TimeScaleHandlerStopsAndRestoresTime()
        {
            var handler = Make<TimeScaleHandler>();
            handler.SetTimeScaleTo0();
            EngineHost.Step(0.1f);
            // At scale 0 a stepped frame reports no scaled time; setting the scale to 1 brings
            // back the full 0.1 s step, checked to four places.
            Assert.Equal(0f, Time.deltaTime);
            handler.SetTimeScaleTo1();
            EngineHost.Step(0.1f);
            Assert.Equal(0.1f, Time.deltaTime, 4);
        }

        [Fact]
        public void BackButtonListenerFiresOnceOnEscape()
        {
            var listener = Make<BackButtonListener>();
            int presses = 0;
            listener.OnBackButtonPressed.AddListener(() => presses++);
            // Frames without input must not raise the event.
            EngineHost.Run(0.1f);
            Assert.Equal(0, presses);

            EngineHost.PressKey(KeyCode.Escape);
            // Over the whole 0.1 s run the single press counts once.
            EngineHost.Run(0.1f);
            Assert.Equal(1, presses);
        }

        [Theory]
        [InlineData(false, 1)]
        [InlineData(true, 0)]
        public void SingleSceneDispatchFiresOnlyWhenOneSceneIsLoaded(bool secondScene, int expected)
        {
            // Loading Hud additively leaves two scenes loaded, so the dispatch stays silent.
            if (secondScene) SceneManager.LoadScene("Hud", LoadSceneMode.Additive);
            var dispatch = Make<SingleSceneDispatch>();
            int fired = 0;
            dispatch.OnSingleScene.AddListener(() => fired++);
            EngineHost.Step();
            Assert.Equal(expected, fired);
        }

        [Fact]
        public void DontDestroyOnLoadKeepsObjectFromStart()
        {
            var keeper = Make<GarleLin.DontDestroyOnLoad>();
            var other = new GameObject("Other");
            // One frame runs Start, where the object is kept; loading Next then destroys the plain
            // object.
            EngineHost.Step();
            SceneManager.LoadScene("Next");
            EngineHost.Step();
            // Unity's overloaded == reports destroyed objects as null, which is how both asserts
            // read survival.
            Assert.True(keeper.gameObject != null);
            Assert.True(other == null);
        }

        [Fact]
        public void ObjectivesSystemKeepsFirstInstanceAndDestroysLaterCopies()
        {
            var first = Make<ObjectivesSystem>();
            var copy = Make<ObjectivesSystem>();
            // The later copy is gone after the first frame, while the first stays the static
            // instance and also survives the next scene load.
            EngineHost.Step();
            Assert.Same(first, ObjectivesSystem.objectiveSystem);
            Assert.True(copy.gameObject == null);
            SceneManager.LoadScene("Next");
            EngineHost.Step();
            Assert.True(first != null);
        }

        [Fact]
        public void AimTargetTrackerMeasuresVelocityInRealTime()
        {
            var tracker = Make<AimTargetTracker>();
            EngineHost.Step(0.1f);
            // A scaled delta would be zero now, yet 1 unit moved over 0.1 s of real time still
            // gives 10 units per second.
            Time.timeScale = 0f;
            tracker.transform.position = new Vector3(1f, 0f, 0f);
            EngineHost.Step(0.1f);
            Assert.Equal(10f, tracker.Velocity.x, 3);
        }

        [Fact]
        public void CompoundPositionTakesEachAxisFromItsSourcePlusOffset()
        {
            var x = new GameObject("X").transform; x.position = new Vector3(1f, 9f, 9f);
            var y = new GameObject("Y").transform; y.position = new Vector3(9f, 2f, 9f);
            var z = new GameObject("Z").transform; z.position = new Vector3(9f, 9f, 3f);
            var compound = Make<CompoundPosition>();
            EngineHost.Set(compound, "xPosition", x);
            EngineHost.Set(compound, "yPosition", y);
            EngineHost.Set(compound, "zPosition", z);
            EngineHost.Set(compound, "offset", new Vector3(0f, 0.5f, 0f));
            EngineHost.Step();
            // Expected values: x 1 from X, y 2 + 0.5 offset from Y, z 3 from Z; none of the 9s
            // reach the result.
            Assert.True(compound.transform.position == new Vector3(1f, 2.5f, 3f));

            x.position = new Vector3(4f, 0f, 0f);
            // Moving X changes the composed position on the next frame.
            EngineHost.Step();
            Assert.True(compound.transform.position == new Vector3(4f, 2.5f, 3f));
        }

        [Fact]
        public void DamageableForwardsDamageWithItsSource()
        {
            var source = new GameObject("Enemy").transform;
            var damageable = Make<Damageable>("Head");
            EngineHost.Set(damageable, "source", source);
            int damage = 0;
            Transform from = null;
            damageable.OnDamaged.AddListener((value, t) => { damage = value; from = t; });
            // Listeners receive the amount and the serialized source transform, not the
            // Damageable's own.
            damageable.DealDamage(7);
            Assert.Equal(7, damage);
            Assert.Same(source, from);
        }

        [Fact]
        public void ColliderGroupTogglesCollidersOrTheirObjects()
        {
            var colliders = new Collider[] { Make<BoxCollider>(), Make<SphereCollider>() };
            var group = Make<ColliderGroup>();
            EngineHost.Set(group, "colliders", colliders);

            group.SetEnabled(false);
            Assert.All(colliders, c => Assert.False(c.enabled));
            // SetEnabled switches only the collider components; their objects stay active.
            Assert.All(colliders, c => Assert.True(c.gameObject.activeSelf));

            group.SetGameObjectEnabled(false);
            Assert.All(colliders, c => Assert.False(c.gameObject.activeSelf));
        }

        [Fact]
        public void GachaMachineSetterEmitsItsMachineId()
        {
            var setter = Make<Gacha.GachaMachineSetter>();
            EngineHost.Set(setter, "gachaMachineId", "premium");
            var ids = new List<string>();
            setter.OnSet.AddListener(ids.Add);
            setter.Set();
            Assert.Equal(new[] { "premium" }, ids);
        }

        [Theory]
        [InlineData("Move1", 3f)]
        [InlineData("Move2", 10f)]
        [InlineData("Move3", 10f)]
        public void BulletTestSendsBodyTowardTarget(string move, float speed)
        {
            var target = new GameObject("Target").transform;
            // The target at (6, 0, 8) is 10 units away, so the unit direction is (0.6, 0, 0.8).
            target.position = new Vector3(6f, 0f, 8f);
            var bullet = Make<BulletTest>();
            var body = bullet.gameObject.AddComponent<Rigidbody>();
            bullet.target = target;
            // The move runs by name through SendMessage; speed 10 matches 500 × 0.02 / 1, and the
            // velocity is the speed along the unit direction.
            bullet.SendMessage(move);
            // Forces of 500 act for one fixed step (0.02 s) on a body of mass 1.
            Assert.True(body.velocity == new Vector3(0.6f, 0f, 0.8f) * speed, body.velocity.ToString());
        }

        [Theory]
        [InlineData(true, 20)]
        [InlineData(false, 10)]
        public void ContinueConfigCostGrowsOnlyWhenIncremental(bool incremental, int expected)
        {
            var config = ScriptableObject.CreateInstance<ContinueConfig>();
            config.initialGemCost = 10;
            config.gemIncrement = 5;
            config.isIncremental = incremental;
            // Incremental: 10 + 5 × 2 = 20 for the argument 2; otherwise the initial 10.
            Assert.Equal(expected, config.GetGemCost(2));
        }

        [Fact]
        public void PseudoRandomBooleanRaisesChanceOnMissAndResetsOnHit()
        {
            var chance = new PseudoRandomBoolean(0.2f);
            Random.InitState(4); // first rolls: 0.82, 0.99, 0.56
            var odds = new List<float> { chance.GetCurrentProbability() };
            for (int i = 0; i < 3; i++)
            {
                // Converting to bool rolls once, and each roll above the current chance is a miss.
                Assert.False(chance);
                odds.Add(chance.GetCurrentProbability());
            }
            // Each miss adds 0.2 of the remaining chance: 0.2 + 0.8 × 0.2 = 0.36, then 0.36 + 0.64
            // × 0.2 = 0.488, then 0.5904.
            Assert.Equal(new[] { 0.2f, 0.36f, 0.488f, 0.5904f }, odds.Select(p => (float)System.Math.Round(p, 4)));
            Assert.Equal(3, chance.GetIterationCount());

            // The loop rolls until a hit; the hit puts the chance back to its base 0.2 and the
            // miss count to zero.
            while (!chance) { }
            Assert.Equal(0.2f, chance.GetCurrentProbability());
            Assert.Equal(0, chance.GetIterationCount());
        }

        [Fact]
        public void ShuffleReordersWithoutLosingItems()
        {
            var list = Enumerable.Range(0, 10).ToList();
            Random.InitState(5);
            list.Shuffle();
            // Seed 5 gives an order unlike the input, and sorting it back shows each of the ten
            // items kept exactly once.
            Assert.NotEqual(Enumerable.Range(0, 10), list);
            Assert.Equal(Enumerable.Range(0, 10), list.OrderBy(i => i));
        }
    }
}
