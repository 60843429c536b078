// Stand-in for the Unity engine (UnityEngine): GameObject, its components, active state, tags, layers and messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        internal bool dontDestroyOnLoad;
        bool active = true;
        Transform trans;

        /// <summary>
        /// Any string can be stored here. Unity's tag setter throws for a tag the project does not
        /// define. CompareTag also skips Unity's check for an undefined tag.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any int is kept here. Unity accepts only layers 0 to 31 and reports an error for any
        /// other value.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool register)
        {
            this.name = name;
            trans = new Transform();
            trans.Attach(this);
            components.Add(trans);
            EngineHost.Register(this);
        }

        public Transform transform { get { return trans; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        internal bool IsAsset { get { return trans.root.gameObject.isAsset; } }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (trans.parent == null ? !isAsset : trans.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool before = activeInHierarchy;
            if (!value && before) DeactivateHierarchy();
            active = value;
            if (value && activeInHierarchy) ActivateHierarchy();
        }

        internal void ActivateHierarchy()
        {
            if (!activeInHierarchy) return;
            foreach (Component c in components.ToArray())
                if (c is Behaviour b) b.Activate();
                else if (!c.awoken) { c.awoken = true; EngineHost.SendToObject(c, "Awake"); }
            foreach (Transform child in trans.children.ToArray()) child.gameObject.ActivateHierarchy();
        }

        internal void DeactivateHierarchy()
        {
            foreach (Component c in components.ToArray())
                if (c is Behaviour b) b.Deactivate(true);
            foreach (Transform child in trans.children.ToArray())
                if (child.gameObject.activeSelf) child.gameObject.DeactivateHierarchy();
        }

        internal void ReplaceTransform(Transform replacement)
        {
            replacement.CopyFrom(trans);
            components[components.IndexOf(trans)] = replacement;
            trans = replacement;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            if (c is Transform t)
            {
                if (!(trans.GetType() == typeof(Transform) && t is RectTransform)) return trans;
                t.Attach(this);
                ReplaceTransform(t);
                return t;
            }
            c.Attach(this);
            SerializedCopy.FillDefaults(c);
            components.Add(c);
            if (activeInHierarchy)
            {
                if (c is Behaviour b) b.Activate();
                else { c.awoken = true; EngineHost.SendToObject(c, "Awake"); }
            }
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            CollectInChildren(found, includeInactive);
            return found.ToArray();
        }

        void CollectInChildren<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy && !IsAsset) return;
            found.AddRange(components.OfType<T>());
            foreach (Transform child in trans.children) child.gameObject.CollectInChildren(found, includeInactive);
        }

        public bool CompareTag(string other) { return tag == other; }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            if (activeInHierarchy)
                foreach (Component c in components.ToArray())
                    if (c is MonoBehaviour) received |= EngineHost.SendToObject(c, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour) EngineHost.SendToObject(c, methodName, parameter);
            foreach (Transform child in trans.children.ToArray()) child.gameObject.BroadcastMessage(methodName, parameter, options);
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (GameObject root in EngineHost.SceneObjects().Where(g => g.transform.parent == null && g.activeInHierarchy && g.name == parts[0]))
                {
                    Transform t = root.transform.Find(parts[1]);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return EngineHost.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return EngineHost.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
        }
    }
}
