// Stand-in for the Unity engine (UnityEngine): Camera with a pinhole projection, and plain Animator, ParticleSystem, Renderer, Material and Sprite (rendering, animation and sound are the engine's).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));
            }
        }

        float Aspect { get { return Screen.width / (float)Screen.height; } }
        float HalfHeight(float depth) { return orthographic ? orthographicSize : depth * (float)System.Math.Tan(fieldOfView * 0.5f * System.Math.PI / 180.0); }

        /// <summary>Viewport point: x and y from 0 to 1 across the view, z the depth in front of the camera.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeight(local.z);
            return new Vector3(0.5f + local.x / (h * Aspect) * 0.5f, 0.5f + local.y / h * 0.5f, local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float x = (pos.x / Screen.width - 0.5f) * 2f, y = (pos.y / Screen.height - 0.5f) * 2f;
            if (orthographic)
            {
                Vector3 offset = transform.rotation * new Vector3(x * orthographicSize * Aspect, y * orthographicSize, 0f);
                return new Ray(transform.position + offset, transform.forward);
            }
            float h = HalfHeight(1f);
            return new Ray(transform.position, transform.rotation * new Vector3(x * h * Aspect, y * h, 1f));
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        /// <summary>
        /// The trigger stays set because no state machine consumes it, while in Unity a transition
        /// that uses a trigger resets it.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) && v is float f ? f : 0f; }
    }

    public class ParticleSystem : Component
    {
        public struct MainModule
        {
            internal ParticleSystem system;
            public float duration { get { return system.duration; } }
        }

        float duration = 5f;
        public bool isPlaying { get; private set; }
        public MainModule main { get { return new MainModule { system = this }; } }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Material : Object
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();

        public Material() { }
        public Material(Material source) { name = source.name; foreach (var p in source.floats) floats[p.Key] = p.Value; }

        public void SetFloat(int nameID, float value) { floats[nameID] = value; }
        public float GetFloat(int nameID) { return floats.TryGetValue(nameID, out float v) ? v : 0f; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];
        Material[] instances;

        /// <summary>Instance copies of the shared materials, made on first use, as Unity does.</summary>
        public Material[] materials
        {
            // Each copy keeps the shared material's name, while Unity appends " (Instance)" to the
            // name of each instanced material.
            get { return instances ?? (instances = sharedMaterials.Select(m => m == null ? null : new Material(m)).ToArray()); }
        }
    }

    public class TrailRenderer : Renderer { }

    public class Sprite : Object { }

    public sealed class AnimationState { }

    public static class ColorUtility
    {
        /// <summary>"RRGGBBAA" in hex, each channel rounded to 0-255.</summary>
        public static string ToHtmlStringRGBA(Color color)
        {
            return string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", Channel(color.r), Channel(color.g), Channel(color.b), Channel(color.a));
        }

        static int Channel(float c) { return System.Math.Max(0, System.Math.Min(255, Mathf.RoundToInt(c * 255f))); }
    }
}
