// Replacement for DOTween (DG.Tweening): Tween, Tweener and Sequence - delay, loops, easing, callbacks and the time each one has played.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>OutQuad is DOTween's default ease.</summary>
    public enum Ease { Linear, OutQuad }

    public enum LoopType { Restart, Incremental }

    public enum PathType { Linear, CatmullRom }

    public enum PathMode { Full3D }

    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal float delay;
        internal TweenCallback onComplete, onUpdate;
        internal bool killed, isComplete;
        internal Sequence parent;
        bool started, delayDone;
        float delayElapsed;
        float position;

        internal Tween() { }

        /// <summary>Length of all loops; infinite loops never end.</summary>
        internal float FullDuration { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }

        internal bool TargetAlive
        {
            get { return !(target is UnityEngine.Object o) || UnityEngine.Object.IsAlive(o); }
        }

        /// <summary>Runs once, when the tween first plays (after its delay): tweeners capture their start value here.</summary>
        internal abstract void Startup();

        /// <summary>Sets the value for a time within one loop (0 to duration).</summary>
        internal abstract void Apply(int loop, float local);

        /// <summary>The frame loop's step: the delay runs out first, then the time left over plays.</summary>
        internal void Advance(float dt)
        {
            if (!delayDone)
            {
                delayElapsed += dt;
                if (delayElapsed < delay) return;
                dt = delayElapsed - delay;
                delayDone = true;
            }
            Goto(position + dt);
        }

        /// <summary>Plays to the given time (over all loops), firing OnUpdate, and OnComplete at the end.</summary>
        internal void Goto(float to)
        {
            if (killed || isComplete) return;
            if (!started)
            {
                started = true;
                Startup();
            }
            float full = FullDuration;
            if (to > full) to = full;
            int prevLoop, loop;
            float prevLocal, local;
            Split(position, out prevLoop, out prevLocal);
            Split(to, out loop, out local);
            position = to;
            if (loop == prevLoop) Apply(loop, local);
            else
            {
                Apply(prevLoop, duration);
                for (int l = prevLoop + 1; l < loop; l++) Apply(l, duration);
                Apply(loop, local);
            }
            if (killed) return;
            if (onUpdate != null) onUpdate();
            if (to >= full && !killed)
            {
                isComplete = true;
                if (onComplete != null) onComplete();
                if (parent == null) killed = true;
            }
        }

        void Split(float time, out int loop, out float local)
        {
            if (duration <= 0f)
            {
                loop = loops < 0 ? 0 : Math.Max(0, loops - 1);
                local = 0f;
                return;
            }
            loop = (int)(time / duration);
            local = time - loop * duration;
            if (loops > 0 && loop >= loops)
            {
                loop = loops - 1;
                local = duration;
            }
        }

        /// <summary>Back to the start of its first loop (a nested tween, when its sequence loops).</summary>
        internal void Rewind()
        {
            position = 0f;
            isComplete = false;
        }

        /// <summary>Sends the tween to its end and fires OnComplete; infinite loops and nested tweens are left alone.</summary>
        internal void DoComplete()
        {
            if (killed || isComplete || loops < 0 || parent != null) return;
            delayDone = true;
            Goto(FullDuration);
        }

        internal void DoKill(bool complete)
        {
            if (killed || parent != null) return;
            if (complete) DoComplete();
            killed = true;
            Sequence s = this as Sequence;
            if (s != null) s.KillNested();
        }

        internal static float Evaluate(Ease ease, float p)
        {
            if (p <= 0f) return 0f;
            if (p >= 1f) return 1f;
            return ease == Ease.Linear ? p : 1f - (1f - p) * (1f - p);
        }
    }

    /// <summary>Tweens one value: the start is read when it first plays, then each frame sets the value for the eased time.</summary>
    public class Tweener : Tween
    {
        internal Action startup;
        internal Action<int, float> apply;

        internal Tweener(object target, float duration)
        {
            this.target = target;
            this.duration = duration < 0f ? 0f : duration;
            TweenManager.Add(this);
        }

        internal override void Startup() { startup(); }

        internal override void Apply(int loop, float local)
        {
            apply(loop, duration > 0f ? local / duration : 1f);
        }

        /// <summary>A tweener that goes from the start value to the end one; Incremental loops carry on by the same change each loop.</summary>
        internal static Tweener Create<T>(object target, float duration, Func<T> getter, Action<T> setter, T end, Func<T, T, float, T> lerpUnclamped)
        {
            var t = new Tweener(target, duration);
            T start = default(T);
            t.startup = () => start = getter();
            t.apply = (loop, p) =>
            {
                float e = Evaluate(t.ease, p);
                if (t.loopType == LoopType.Incremental) e += loop;
                setter(lerpUnclamped(start, end, e));
            };
            return t;
        }
    }

    /// <summary>Plays tweens at set positions on its own timeline; a nested tween captures its start value when the sequence reaches it.</summary>
    public class Sequence : Tween
    {
        class Entry
        {
            public Tween tween;
            public float start;
        }

        readonly List<Entry> entries = new List<Entry>();
        int currentLoop = -1;

        internal Sequence()
        {
            TweenManager.Add(this);
        }

        /// <summary>Nests the tween at the position (plus its own delay); the sequence lasts until its last tween ends.</summary>
        internal void Add(float at, Tween t)
        {
            if (t == null || t.parent != null || t == this) return;
            TweenManager.Remove(t);
            t.parent = this;
            at += t.delay;
            t.delay = 0f;
            if (t.loops < 0) t.loops = 1;
            int i = entries.Count;
            while (i > 0 && entries[i - 1].start > at) i--;
            entries.Insert(i, new Entry { tween = t, start = at });
            float end = at + t.FullDuration;
            if (end > duration) duration = end;
        }

        internal override void Startup() { }

        internal override void Apply(int loop, float local)
        {
            if (loop != currentLoop)
            {
                if (currentLoop >= 0) foreach (Entry e in entries) e.tween.Rewind();
                currentLoop = loop;
            }
            foreach (Entry e in entries)
            {
                if (killed) return;
                Tween t = e.tween;
                if (t.killed || t.isComplete || local < e.start || !t.TargetAlive) continue;
                t.Goto(local - e.start);
            }
        }

        internal void KillNested()
        {
            foreach (Entry e in entries) e.tween.killed = true;
        }
    }
}
