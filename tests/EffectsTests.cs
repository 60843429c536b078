/*
 * Checks the visual effect components frame by frame: DestructibleEffect's break and reset, the
 * animation-event relays, UiVfxController, FlashEffect's fade on one material, and
 * ItemDropBehavior's rise and bob. MakeProp and MakeFlash build the objects and keep the piece,
 * holder and renderer in fields for the asserts. Frames steps the engine in 0.125 s frames.
 */
using System.Collections.Generic;
using Probinsyano2;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class EffectsTests : EngineTest
    {
        GameObject piece, holder;

        /// <summary>
        /// The piece starts hidden under a Pieces holder inside the crate, so its parent shows
        /// whether it was lifted out.
        /// </summary>
        DestructibleEffect MakeProp(bool detach)
        {
            var prop = new GameObject("Crate");
            holder = new GameObject("Pieces");
            holder.transform.SetParent(prop.transform);
            piece = new GameObject("Piece");
            piece.transform.SetParent(holder.transform);
            piece.SetActive(false);
            var effect = prop.AddComponent<DestructibleEffect>();
            effect.myAnimator = prop.AddComponent<Animator>();
            effect.destructibleElements = new[] { piece };
            effect.destroyAnimTriggers = new[] { "BreakA", "BreakB" };
            effect.dissociateFromParent = detach;
            return effect;
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void DestructibleEffectShowsPiecesAndPlaysOneBreakTrigger(bool detach)
        {
            var effect = MakeProp(detach);
            effect.PlayDestructible();
            Assert.True(piece.activeInHierarchy);
            // With dissociateFromParent the piece moves up to the crate itself; either way,
            // exactly one of the two break triggers is set.
            Assert.Same(detach ? effect.transform : holder.transform, piece.transform.parent);
            Assert.True(effect.myAnimator.GetBool("BreakA") ^ effect.myAnimator.GetBool("BreakB"));
            effect.Reset();
            effect.PlayDestructible(); // played again: the pieces are lifted once only
            Assert.Same(detach ? effect.transform : holder.transform, piece.transform.parent);
        }

        [Fact]
        public void DestructibleEffectResetHidesPiecesAndGoesIdle()
        {
            var effect = MakeProp(false);
            effect.PlayDestructible();
            effect.Reset();
            Assert.False(piece.activeSelf);
            // Reset hides the pieces again and sets the animator's Idle flag.
            Assert.True(effect.myAnimator.GetBool("Idle"));
        }

        [Fact]
        public void DestructionFinishedAnimationEventRaisesItsEvent()
        {
            var events = Make<DestructibleAnimationEvents>();
            int finished = 0;
            events.onDestructionFinished.AddListener(() => finished++);
            // SendMessage reaches the method by name, as an animation event does.
            events.SendMessage("OnDestructionFinished");
            Assert.Equal(1, finished);
        }

        [Fact]
        public void AnimationEventPlaysParticle()
        {
            var handler = Make<AnimationEventHandler>();
            var particle = handler.gameObject.AddComponent<ParticleSystem>();
            EngineHost.Set(handler, "particle", particle);
            handler.SendMessage("PlayParticle");
            Assert.True(particle.isPlaying);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void UiVfxControllerPlaysAllParticlesUnlessFirstPlayIsIgnored(bool ignoreFirstPlay)
        {
            var vfx = Make<UiVfxController>();
            var particles = new List<ParticleSystem> { Make<ParticleSystem>(), Make<ParticleSystem>() };
            EngineHost.Set(vfx, "particles", particles);
            EngineHost.Set(vfx, "ignoreFirstPlay", ignoreFirstPlay);
            // One step lets the controller start up before the first play.
            EngineHost.Step();

            // With ignoreFirstPlay the first call plays nothing and the second plays every
            // particle; without it, both calls play them.
            vfx.PlayVFX();
            Assert.All(particles, p => Assert.Equal(!ignoreFirstPlay, p.isPlaying));
            vfx.PlayVFX();
            Assert.All(particles, p => Assert.True(p.isPlaying));
        }

        // FlashEffect on the second material of a renderer, fading over 0.5 s; frames of 0.125 s.
        Renderer body;
        int flashId;

        FlashEffect MakeFlash()
        {
            var go = new GameObject("Enemy");
            // Fields are set while the object is inactive, then one 0.125 s frame runs before any
            // flash.
            go.SetActive(false);
            body = go.AddComponent<Renderer>();
            body.sharedMaterials = new[] { new Material(), new Material() };
            var flash = go.AddComponent<FlashEffect>();
            EngineHost.Set(flash, "shaderProperty", "_FlashAmount");
            EngineHost.Set(flash, "duration", 0.5f);
            EngineHost.Set(flash, "materialIndex", 1);
            go.SetActive(true);
            flashId = Shader.PropertyToID("_FlashAmount");
            EngineHost.Step(0.125f);
            return flash;
        }

        /// <summary>
        /// Reads the second material, the one materialIndex 1 points at.
        /// </summary>
        float Flash => body.materials[1].GetFloat(flashId);

        void Frames(int count) { for (int i = 0; i < count; i++) EngineHost.Step(0.125f); }

        [Fact]
        public void FlashEffectFadesFromOneToZeroOverDuration()
        {
            var flash = MakeFlash();
            // The fade starts at 1. Two frames, 0.25 of the 0.5 s, bring it to 0.5, and three more
            // end it at 0, while the first material stays at 0.
            flash.PlayFlash();
            Assert.Equal(1f, Flash);
            Assert.Equal(0f, body.materials[0].GetFloat(flashId));
            Frames(2);
            Assert.Equal(0.5f, Flash, 3);
            Frames(3);
            Assert.Equal(0f, Flash);
        }

        [Fact]
        public void FlashEffectPlayedAgainRestartsTheFade()
        {
            var flash = MakeFlash();
            flash.PlayFlash();
            Frames(2);
            flash.PlayFlash();
            // One frame after the second play the value is still 1, so the fade begins again from
            // the top.
            Frames(1);
            Assert.Equal(1f, Flash, 3);
        }

        [Fact]
        public void FlashEffectClearsOnDisableAndPlaysAgainWhenEnabled()
        {
            var flash = MakeFlash();
            flash.PlayFlash();
            Frames(1);
            flash.gameObject.SetActive(false);
            // Disabling the object clears the flash to 0 at once; after re-enabling, a play starts
            // again at 1.
            Assert.Equal(0f, Flash);

            flash.gameObject.SetActive(true);
            flash.PlayFlash();
            Assert.Equal(1f, Flash);
        }

        [Fact]
        public void ItemDropRisesThenBobsAroundTarget()
        {
            var coin = new GameObject("Coin");
            coin.transform.position = new Vector3(0f, 1f, 0f);
            var item = coin.AddComponent<ItemDropBehavior>();

            EngineHost.Step(0.1f);
            // From y = 1 the item rises 0.25 each 0.1 s frame, reaching 1.75 after three frames.
            Assert.Equal(1.25f, item.transform.position.y, 3);
            EngineHost.Run(0.2f, 0.1f);
            Assert.Equal(1.75f, item.transform.position.y, 3);

            // Bobbing starts at the bottom of the range, then glides up and down 0.01 a frame.
            EngineHost.Step(0.1f);
            float y = item.transform.position.y, low = y, high = y, largestStep = 0f;
            for (int i = 0; i < 30; i++)
            {
                EngineHost.Step(0.1f);
                float next = item.transform.position.y;
                largestStep = Mathf.Max(largestStep, Mathf.Abs(next - y));
                low = Mathf.Min(low, next);
                high = Mathf.Max(high, next);
                y = next;
            }
            // The bob then keeps to about 1.70 to 1.80, 0.05 either side of the risen height,
            // moving no more than 0.01 per frame.
            Assert.InRange(low, 1.6999f, 1.72f);
            Assert.InRange(high, 1.78f, 1.8001f);
            Assert.InRange(largestStep, 0.009f, 0.0101f);
        }

        [Fact]
        public void ItemDropReenabledRisesFromWhereItRespawned()
        {
            var item = Make<ItemDropBehavior>("Coin");
            EngineHost.Run(1f, 0.1f);
            item.gameObject.SetActive(false);
            item.transform.position = new Vector3(0f, 5f, 0f);
            item.gameObject.SetActive(true);
            EngineHost.Run(0.3f, 0.1f);
            // Re-enabled at y = 5, it rises the same 0.75 from there rather than from its first
            // position.
            Assert.Equal(5.75f, item.transform.position.y, 3);
        }
    }
}
