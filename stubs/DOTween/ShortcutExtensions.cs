// Replacement for DOTween (DG.Tweening): the shortcuts src calls on Transform, Camera and UI Image (move, scale, rotate, punch, path, field of view, fade, DOKill).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>Moves the world position to endValue.</summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Tweener.Create<Vector3>(target, duration, () => target.position, v => target.position = Snap(v, snapping), endValue, Lerp);
        }

        /// <summary>Moves only the world X; the other axes keep whatever they are when each value is set.</summary>
        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Tweener.Create<float>(target, duration, () => target.position.x, x =>
            {
                Vector3 p = target.position;
                p.x = snapping ? (float)Math.Round(x) : x;
                target.position = p;
            }, endValue, Lerp);
        }

        /// <summary>Moves only the world Y; the other axes keep whatever they are when each value is set.</summary>
        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Tweener.Create<float>(target, duration, () => target.position.y, y =>
            {
                Vector3 p = target.position;
                p.y = snapping ? (float)Math.Round(y) : y;
                target.position = p;
            }, endValue, Lerp);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Tweener.Create<Vector3>(target, duration, () => target.localPosition, v => target.localPosition = Snap(v, snapping), endValue, Lerp);
        }

        /// <summary>Scales the local scale to endValue on all three axes.</summary>
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Tweener.Create<Vector3>(target, duration, () => target.localScale, v => target.localScale = v, endValue, Lerp);
        }

        /// <summary>Turns the world rotation to the Euler angles by the shortest way.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            Quaternion end = Quaternion.Euler(endValue);
            return Tweener.Create<Quaternion>(target, duration, () => target.rotation, q => target.rotation = q, end, (a, b, e) => Quaternion.Slerp(a, b, e));
        }

        /// <summary>Shakes the local scale towards punch and back, vibrato times a second, and ends where it started.</summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return Punch(target, punch, duration, vibrato, elasticity, () => target.localScale, v => target.localScale = v);
        }

        /// <summary>Shakes the local position towards punch and back, vibrato times a second, and ends where it started.</summary>
        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f, bool snapping = false)
        {
            return Punch(target, punch, duration, vibrato, elasticity, () => target.localPosition, v => target.localPosition = Snap(v, snapping));
        }

        /// <summary>Moves the world position through the waypoints, from where the transform is when the tween starts, at constant speed.</summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            Vector3[] waypoints = path == null ? new Vector3[0] : (Vector3[])path.Clone();
            var t = new Tweener(target, duration);
            List<Vector3> points = null;
            List<float> lengths = null;
            t.startup = () =>
            {
                var corners = new List<Vector3> { target.position };
                corners.AddRange(waypoints);
                points = Sample(corners, pathType == PathType.CatmullRom ? Math.Max(1, resolution) : 1);
                lengths = new List<float> { 0f };
                for (int i = 1; i < points.Count; i++) lengths.Add(lengths[i - 1] + Vector3.Distance(points[i - 1], points[i]));
            };
            t.apply = (loop, p) =>
            {
                Vector3 shift = t.loopType == LoopType.Incremental ? (points[points.Count - 1] - points[0]) * loop : Vector3.zero;
                target.position = PointAt(points, lengths, Tween.Evaluate(t.ease, p)) + shift;
            };
            return t;
        }

        /// <summary>Tweens the camera's field of view.</summary>
        public static Tweener DOFieldOfView(this Camera target, float endValue, float duration)
        {
            return Tweener.Create<float>(target, duration, () => target.fieldOfView, v => target.fieldOfView = v, endValue, Lerp);
        }

        /// <summary>Kills the running tweens whose target is this component; returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        internal static float Lerp(float a, float b, float e) { return a + (b - a) * e; }

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float e) { return a + (b - a) * e; }

        static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
        }

        static Vector3 ClampMagnitude(Vector3 v, float max)
        {
            float m = v.magnitude;
            return m > max && m > 0f ? v * (max / m) : v;
        }

        /// <summary>
        /// DOTween's punch: (vibrato × duration, at least 2) legs, each longer than the last; the first goes to punch,
        /// then it swings back and forth with shrinking strength (the backward swings times elasticity), and the last leg returns to the start.
        /// </summary>
        static Tweener Punch(Transform target, Vector3 punch, float duration, int vibrato, float elasticity, Func<Vector3> getter, Action<Vector3> setter)
        {
            elasticity = elasticity > 1f ? 1f : elasticity < 0f ? 0f : elasticity;
            float strength = punch.magnitude;
            int legs = (int)(vibrato * duration);
            if (legs < 2) legs = 2;
            float decay = strength / legs;
            var offsets = new Vector3[legs];
            var ends = new float[legs];
            float total = legs * (legs + 1) / 2f, sum = 0f;
            for (int i = 0; i < legs; i++)
            {
                sum += i + 1;
                ends[i] = sum / total;
                if (i == legs - 1) offsets[i] = Vector3.zero;
                else
                {
                    if (i == 0) offsets[i] = punch;
                    else if (i % 2 != 0) offsets[i] = Vector3.zero - ClampMagnitude(punch, strength * elasticity);
                    else offsets[i] = ClampMagnitude(punch, strength);
                    strength -= decay;
                }
            }
            ends[legs - 1] = 1f;
            var t = new Tweener(target, duration);
            Vector3 start = Vector3.zero;
            t.startup = () => start = getter();
            t.apply = (loop, p) =>
            {
                int i = 0;
                while (i < legs - 1 && p > ends[i]) i++;
                float from = i == 0 ? 0f : ends[i - 1];
                float s = ends[i] > from ? (p - from) / (ends[i] - from) : 1f;
                Vector3 a = i == 0 ? Vector3.zero : offsets[i - 1];
                setter(start + Lerp(a, offsets[i], Tween.Evaluate(t.ease, s)));
            };
            return t;
        }

        /// <summary>The path's points: the corners themselves, or for Catmull-Rom, each segment cut into resolution pieces.</summary>
        static List<Vector3> Sample(List<Vector3> corners, int resolution)
        {
            if (resolution <= 1 || corners.Count < 2) return corners;
            var points = new List<Vector3> { corners[0] };
            for (int i = 0; i < corners.Count - 1; i++)
            {
                Vector3 p0 = corners[i > 0 ? i - 1 : i], p1 = corners[i], p2 = corners[i + 1], p3 = corners[i + 2 < corners.Count ? i + 2 : i + 1];
                for (int k = 1; k <= resolution; k++)
                {
                    float u = k / (float)resolution, u2 = u * u, u3 = u2 * u;
                    points.Add((p1 * 2f + (p2 - p0) * u + (p0 * 2f - p1 * 5f + p2 * 4f - p3) * u2 + (p1 * 3f - p0 - p2 * 3f + p3) * u3) * 0.5f);
                }
            }
            return points;
        }

        static Vector3 PointAt(List<Vector3> points, List<float> lengths, float e)
        {
            float total = lengths[lengths.Count - 1];
            if (total <= 0f) return points[points.Count - 1];
            float d = e * total;
            int i = 1;
            while (i < points.Count - 1 && lengths[i] < d) i++;
            float seg = lengths[i] - lengths[i - 1];
            return seg > 0f ? Lerp(points[i - 1], points[i], (d - lengths[i - 1]) / seg) : points[i];
        }
    }

    public static class DOTweenModuleUI
    {
        /// <summary>Tweens the alpha of the image's color.</summary>
        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return Tweener.Create<float>(target, duration, () => target.color.a, a =>
            {
                Color c = target.color;
                c.a = a;
                target.color = c;
            }, endValue, ShortcutExtensions.Lerp);
        }
    }
}
