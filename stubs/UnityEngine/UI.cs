// Stand-in for the Unity engine (UnityEngine.UI and UnityEngine.SceneManagement): the UI components src calls, and the scene count.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;

        /// <summary>Plain: sizing to the sprite's pixels is the renderer's.</summary>
        public void SetNativeSize() { }
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        ToggleGroup toggleGroup;
        bool value;

        public ToggleGroup group
        {
            get { return toggleGroup; }
            set { toggleGroup?.toggles.Remove(this); toggleGroup = value; value?.toggles.Add(this); if (isOn) value?.NotifyOn(this); }
        }

        public bool isOn
        {
            get { return value; }
            set
            {
                if (this.value == value) return;
                this.value = value;
                if (value) toggleGroup?.NotifyOn(this);
                onValueChanged.Invoke(value);
            }
        }
    }

    /// <summary>
    /// There is no allowSwitchOff, so a toggle in a group can be switched off even when it is the
    /// last one on. Unity's ToggleGroup starts with allowSwitchOff false and keeps that toggle on.
    /// </summary>
    public class ToggleGroup : Behaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();

        internal void NotifyOn(Toggle on)
        {
            foreach (Toggle t in toggles.ToArray()) if (t != on) t.isOn = false;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        static int count = 1;
        public static int sceneCount { get { return count; } }

        /// <summary>Scene content is the host's; an additive load counts one more scene, a single load leaves
        /// one and destroys the objects not kept by DontDestroyOnLoad.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            count = mode == LoadSceneMode.Additive ? count + 1 : 1;
            if (mode == LoadSceneMode.Additive) return;
            foreach (GameObject go in EngineHost.SceneObjects())
                if (go.transform.parent == null && !go.dontDestroyOnLoad) Object.Destroy(go);
        }

        internal static void Clear() { count = 1; }
    }
}
