// Stand-in for the Unity engine (UnityEngine): a plain physics - sphere and axis-aligned box colliders, raycasts, overlaps and trigger entry.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) { return origin + direction * distance; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
        internal abstract Vector3 Center { get; }

        /// <summary>Distance along the ray to the surface, or null when the ray misses.</summary>
        internal abstract float? Cast(Ray ray);

        /// <summary>The point of this collider nearest to p.</summary>
        internal abstract Vector3 Closest(Vector3 p);

        internal bool Overlaps(Vector3 p, float radius) { return (Closest(p) - p).sqrMagnitude <= radius * radius; }

        internal bool Overlaps(Collider other)
        {
            if (other is SphereCollider s) return Overlaps(s.Center, s.WorldRadius);
            if (this is SphereCollider mine) return other.Overlaps(mine.Center, mine.WorldRadius);
            var a = (BoxCollider)this;
            var b = (BoxCollider)other;
            Vector3 d = a.Center - b.Center, ea = a.Extents, eb = b.Extents;
            return Mathf.Abs(d.x) <= ea.x + eb.x && Mathf.Abs(d.y) <= ea.y + eb.y && Mathf.Abs(d.z) <= ea.z + eb.z;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override Vector3 Center { get { return transform.TransformPoint(center); } }

        internal float WorldRadius
        {
            get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); }
        }

        internal override Vector3 Closest(Vector3 p)
        {
            Vector3 d = p - Center;
            return d.magnitude <= WorldRadius ? p : Center + d.normalized * WorldRadius;
        }

        internal override float? Cast(Ray ray)
        {
            Vector3 oc = ray.origin - Center;
            float b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - WorldRadius * WorldRadius;
            float disc = b * b - c;
            if (disc < 0f) return null;
            float t = -b - Mathf.Sqrt(disc);
            // A ray that starts inside the sphere gets its exit distance and counts as a hit,
            // while Unity's raycasts skip colliders that contain the ray's origin.
            if (t < 0f) t = -b + Mathf.Sqrt(disc);
            return t < 0f ? (float?)null : t;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Vector3 Center { get { return transform.TransformPoint(center); } }

        /// <summary>
        /// Only scale shapes the box and rotation is ignored, so the box stays axis-aligned, while
        /// Unity's BoxCollider turns with its object.
        /// </summary>
        internal Vector3 Extents
        {
            get { Vector3 s = Vector3.Scale(size, transform.lossyScale) * 0.5f; return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)); }
        }

        internal override Vector3 Closest(Vector3 p)
        {
            Vector3 c = Center, e = Extents;
            return new Vector3(Mathf.Clamp(p.x, c.x - e.x, c.x + e.x), Mathf.Clamp(p.y, c.y - e.y, c.y + e.y), Mathf.Clamp(p.z, c.z - e.z, c.z + e.z));
        }

        internal override float? Cast(Ray ray)
        {
            float[] c = Axes(Center), e = Axes(Extents), origin = Axes(ray.origin), dir = Axes(ray.direction);
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float o = origin[i], d = dir[i], lo = c[i] - e[i], hi = c[i] + e[i];
                if (Mathf.Abs(d) < 1e-8f) { if (o < lo || o > hi) return null; continue; }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                tMin = Mathf.Max(tMin, Mathf.Min(t1, t2));
                tMax = Mathf.Min(tMax, Mathf.Max(t1, t2));
            }
            if (tMax < Mathf.Max(tMin, 0f)) return null;
            return tMin >= 0f ? tMin : tMax;
        }

        static float[] Axes(Vector3 v) { return new[] { v.x, v.y, v.z }; }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;

        /// <summary>
        /// Velocity changes at once, as it would for a mass of 1, while Unity's default force mode
        /// divides by the body's mass and applies the force at the next physics step.
        /// </summary>
        public void AddForce(Vector3 force) { velocity += force * Time.fixedDeltaTime; }
        public void AddRelativeForce(float x, float y, float z) { AddForce(transform.rotation * new Vector3(x, y, z)); }
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static IEnumerable<Collider> Colliders(int layerMask)
        {
            return EngineHost.SceneObjects().SelectMany(g => g.GetComponents<Collider>())
                .Where(c => c.Live && ((1 << c.gameObject.layer) & layerMask) != 0);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            float best = maxDistance;
            bool hit = false;
            foreach (Collider c in Colliders(layerMask))
            {
                float? t = c.Cast(ray);
                if (t.HasValue && t.Value <= best)
                {
                    best = t.Value;
                    hit = true;
                    hitInfo = new RaycastHit { collider = c, distance = t.Value, point = ray.GetPoint(t.Value) };
                }
            }
            return hit;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return Colliders(layerMask).Where(c => c.Overlaps(position, radius)).ToArray();
        }

        internal static void Clear() { touching.Clear(); }

        internal static void SendTriggers()
        {
            Collider[] all = Colliders(~0).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider a = all[i], b = all[j];
                    // No Rigidbody is needed here and only entry is sent, while Unity needs a
                    // Rigidbody on one of the pair and also sends stay and exit messages.
                    if ((!a.isTrigger && !b.isTrigger) || a.gameObject == b.gameObject || !a.Overlaps(b)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    Send(a, b);
                    Send(b, a);
                }
            touching = now;
        }

        static void Send(Collider to, Collider other)
        {
            if (!to.Live || !other.Live) return;
            // Disabled MonoBehaviours are skipped here, while Unity sends trigger messages to
            // disabled ones too.
            foreach (Component c in to.gameObject.components.ToArray())
                if (c is MonoBehaviour mb && mb.enabled) EngineHost.SendToObject(mb, "OnTriggerEnter", other);
        }
    }
}
