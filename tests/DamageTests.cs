/*
 * Checks three damage routers built on Killables: DamageBuffer's cap and visibility rule,
 * DamageDirector's choice of target, and EnemyShieldColliderResolver's collider switching. Private
 * fields are set by name through EngineHost.Set.
 */
using System.Collections.Generic;
using DarkTonic.CoreGameKit;
using Probinsyano2;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class DamageTests : EngineTest
    {
        [Theory]
        [InlineData(0f, true)]
        [InlineData(100f, false)]   // far off to the side of the camera
        public void DamageBufferCapsStoredDamageAndDropsOffScreenHits(float x, bool visible)
        {
            // The camera is tagged MainCamera; the Body target at x = 100, 10 units ahead, is
            // expected to count as off screen.
            var cam = Make<Camera>("Main Camera");
            cam.tag = "MainCamera";
            var enemy = new GameObject("Enemy");
            // The enemy stays inactive while the buffer's fields are set, so they are in place
            // before it wakes.
            enemy.SetActive(false);
            var killable = enemy.AddComponent<Killable>();
            killable.hitPoints.Value = 30;
            var buffer = enemy.AddComponent<DamageBuffer>();
            EngineHost.Set(buffer, "killable", killable);
            EngineHost.Set(buffer, "ignoreDamageIfNotVisible", true);
            enemy.SetActive(true);
            var target = new GameObject("Body").transform;
            target.position = new Vector3(x, 0f, 10f);
            var heard = new List<int>();
            Transform located = null;
            buffer.OnDamaged.AddListener(heard.Add);
            buffer.OnDamageGetLocation.AddListener(t => located = t);

            // A visible hit of 50 on 30 hit points is heard as 50, stored as 30 and reports the
            // target's transform; an off-screen hit leaves all three untouched.
            buffer.DealDamage(50, target);

            Assert.Equal(visible ? new[] { 50 } : new int[0], heard);
            Assert.Equal(visible ? 30 : 0, buffer.DamageData.value);
            Assert.Same(visible ? target : null, located);
        }

        [Fact]
        public void DamageDirectorHitsFirstActiveKillableOtherThanItself()
        {
            var self = Make<Killable>("Enemy");
            var director = self.gameObject.AddComponent<DamageDirector>();
            var shield = Make<Killable>("Shield");
            shield.gameObject.SetActive(false);
            var helmet = Make<Killable>("Helmet");
            var body = Make<Killable>("Body");
            foreach (var k in new[] { self, shield, helmet, body }) k.hitPoints.Value = 10;
            // The order starts with the director's own Killable and an inactive shield. Both are
            // passed over, so 4 damage takes the helmet from 10 to 6 and spares the body.
            EngineHost.Set(director, "order", new[] { self, shield, helmet, body });
            EngineHost.Step();

            director.TakeDamage(4);
            Assert.Equal(new[] { 10, 6, 10 }, new[] { self.CurrentHitPoints, helmet.CurrentHitPoints, body.CurrentHitPoints });
        }

        [Theory]
        [InlineData(true, false)]
        [InlineData(false, true)]
        public void ShieldResolverTogglesCollidersOnlyWhileShieldIsUp(bool shieldUp, bool stillEnabled)
        {
            var collider = Make<BoxCollider>("Body");
            var group = Make<ColliderGroup>();
            EngineHost.Set(group, "colliders", new Collider[] { collider });
            var shield = new GameObject("Shield");
            shield.SetActive(shieldUp);
            var resolver = Make<EnemyShieldColliderResolver>();
            EngineHost.Set(resolver, "colliderGroup", group);
            EngineHost.Set(resolver, "shield", shield);

            // With the shield up, ResolveColliders(false) turns the body collider off; with it
            // down, the collider stays enabled.
            resolver.ResolveColliders(false);
            Assert.Equal(stillEnabled, collider.enabled);
        }
    }
}
