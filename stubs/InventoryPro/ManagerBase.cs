// Replacement for Inventory Pro (Devdog.General): ManagerBase<T> - the scene's one manager of a kind, reached through instance.
using UnityEngine;

namespace Devdog.General
{
    /// <summary>instance is the first manager of the kind to awake, else the first active one found, else null.</summary>
    public abstract class ManagerBase<T> : MonoBehaviour where T : ManagerBase<T>
    {
        static T current;

        static ManagerBase() { EngineHost.OnReset(() => current = null); }

        public static T instance
        {
            get
            {
                if (current == null) current = FindObjectOfType<T>();
                return current;
            }
        }

        protected virtual void Awake()
        {
            if (current == null) current = (T)this;
        }
    }
}
