// Replacement for DOTween (DG.Tweening): the settings chained on a tween (delay, ease, loops, callbacks, sequence Append/Insert) and its controls (Complete, Kill, IsComplete).
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        /// <summary>Waits this many seconds before the tween starts (and reads its start value).</summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null) t.delay = delay < 0f ? 0f : delay;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null) t.ease = ease;
            return t;
        }

        /// <summary>Plays the tween loops times (-1: forever); Incremental carries each loop on from where the last ended.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            if (t == null) return t;
            t.loops = loops == 0 ? 1 : loops < 0 ? -1 : loops;
            t.loopType = loopType;
            return t;
        }

        /// <summary>Called once the tween reaches its end (after the last loop).</summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onComplete = action;
            return t;
        }

        /// <summary>Called each time the tween sets its value.</summary>
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onUpdate = action;
            return t;
        }

        /// <summary>Adds the tween at the end of the sequence.</summary>
        public static Sequence Append(this Sequence s, Tween t)
        {
            if (s != null) s.Add(s.duration, t);
            return s;
        }

        /// <summary>Adds the tween at the given time of the sequence (its own delay is added to that time).</summary>
        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            if (s != null) s.Add(atPosition, t);
            return s;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Jumps to the end (reading the start value first if the tween had not started) and fires OnComplete; no effect on infinite loops.</summary>
        public static void Complete(this Tween t)
        {
            if (t != null) t.DoComplete();
        }

        /// <summary>Stops the tween where it is, or at its end when complete is true.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null) t.DoKill(complete);
        }

        /// <summary>True once the tween has reached its end (also after it was then killed).</summary>
        public static bool IsComplete(this Tween t)
        {
            return t != null && t.isComplete;
        }
    }
}
