// Replacement for DOTween (DG.Tweening): the DOTween entry points (To, Sequence, Kill) and the frame loop that plays every tween on scaled time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        /// <summary>Tweens an int through its getter and setter, rounding each value.</summary>
        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Tweener.Create<int>(null, duration, () => getter(), v => setter(v), endValue,
                (a, b, e) => (int)Math.Round(a + (b - a) * (double)e));
        }

        /// <summary>Tweens a float through its getter and setter.</summary>
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Tweener.Create<float>(null, duration, () => getter(), v => setter(v), endValue,
                (a, b, e) => a + (b - a) * e);
        }

        /// <summary>A new empty sequence; it plays from the next frame update like any tween.</summary>
        public static Sequence Sequence()
        {
            return new Sequence();
        }

        /// <summary>Kills the running tweens whose target is the given object (completing them first if asked); returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            return TweenManager.KillTarget(targetOrId, complete);
        }
    }

    /// <summary>The tweens playing on their own (nested ones are played by their sequence).</summary>
    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static TweenManager()
        {
            EngineHost.OnFrame(Update);
            EngineHost.OnReset(Clear);
        }

        internal static void Add(Tween t) { tweens.Add(t); }

        internal static void Remove(Tween t) { tweens.Remove(t); }

        internal static int KillTarget(object target, bool complete)
        {
            if (target == null) return 0;
            int count = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed || !ReferenceEquals(t.target, target)) continue;
                t.DoKill(complete);
                count++;
            }
            tweens.RemoveAll(t => t.killed);
            return count;
        }

        /// <summary>Each frame: a tween whose target was destroyed is killed, the others advance by Time.deltaTime. Tweens made during this update start next frame.</summary>
        static void Update()
        {
            float dt = Time.deltaTime;
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed) continue;
                if (!t.TargetAlive) { t.DoKill(false); continue; }
                t.Advance(dt);
            }
            tweens.RemoveAll(t => t.killed);
        }

        static void Clear()
        {
            foreach (Tween t in tweens) t.killed = true;
            tweens.Clear();
        }
    }
}
