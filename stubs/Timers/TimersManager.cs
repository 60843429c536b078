// Replacement for the Timers asset (TimersManager): timers known by their callback, on scaled time, fired a set number of times or forever, removed with their owner.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;

namespace Timers
{
    public static class TimersManager
    {
        class Timer
        {
            public Object owner;
            public float interval, elapsed;
            public uint remaining;
            public bool loop, paused;
            public UnityAction callback;
        }

        static readonly List<Timer> timers = new List<Timer>();

        static TimersManager()
        {
            EngineHost.OnFrame(Tick);
            EngineHost.OnReset(timers.Clear);
        }

        /// <summary>Calls the callback once, interval seconds from now.</summary>
        public static void SetTimer(Object owner, float interval, UnityAction callback)
        {
            Add(owner, interval, 1, false, callback);
        }

        /// <summary>Calls the callback every interval seconds, repeatCount times in all (0: never).</summary>
        public static void SetTimer(Object owner, float interval, uint repeatCount, UnityAction callback)
        {
            Add(owner, interval, repeatCount, false, callback);
        }

        /// <summary>Calls the callback every interval seconds until the timer is cleared or its owner destroyed.</summary>
        public static void SetLoopableTimer(Object owner, float interval, UnityAction callback)
        {
            Add(owner, interval, 0, true, callback);
        }

        /// <summary>Removes the callback's timer; nothing happens when there is none.</summary>
        public static void ClearTimer(UnityAction callback)
        {
            timers.RemoveAll(t => t.callback == callback);
        }

        /// <summary>A paused timer keeps its elapsed time and does not advance.</summary>
        public static void SetPaused(UnityAction callback, bool paused)
        {
            Timer t = Find(callback);
            if (t != null) t.paused = paused;
        }

        /// <summary>Seconds until the callback's timer fires for the last time (a loopable one: until its next call); 0 when there is no such timer.</summary>
        public static float RemainingTime(UnityAction callback)
        {
            Timer t = Find(callback);
            if (t == null) return 0f;
            float next = t.interval - t.elapsed;
            if (next < 0f) next = 0f;
            return t.loop || t.remaining <= 1 ? next : next + t.interval * (t.remaining - 1);
        }

        /// <summary>A callback has one timer: setting it again replaces the running one (which restarts from zero).</summary>
        static void Add(Object owner, float interval, uint repeatCount, bool loop, UnityAction callback)
        {
            if (callback == null) return;
            ClearTimer(callback);
            if (!loop && repeatCount == 0) return;
            timers.Add(new Timer { owner = owner, interval = interval, remaining = repeatCount, loop = loop, callback = callback });
        }

        static Timer Find(UnityAction callback)
        {
            return timers.Find(t => t.callback == callback);
        }

        /// <summary>Advances every timer by the frame's scaled time; one that has waited several intervals fires that many times.</summary>
        static void Tick()
        {
            float dt = Time.deltaTime;
            foreach (Timer t in timers.ToArray())
            {
                if (!timers.Contains(t)) continue;
                if (!ReferenceEquals(t.owner, null) && !Object.IsAlive(t.owner)) { timers.Remove(t); continue; }
                if (t.paused) continue;
                t.elapsed += dt;
                while (t.elapsed >= t.interval && timers.Contains(t) && !t.paused)
                {
                    t.elapsed = t.interval > 0f ? t.elapsed - t.interval : 0f;
                    if (!t.loop && --t.remaining == 0) timers.Remove(t);
                    t.callback();
                    if (t.interval <= 0f) break;
                }
            }
        }
    }
}
