using UnityEngine;

namespace Gacha {
    /// <summary>
    /// The one T of the scene, reachable through instance once it has woken.
    /// </summary>
    public class SceneSingleton<T> : MonoBehaviour where T : SceneSingleton<T> {

        public static T instance { get; private set; }

        protected virtual void Awake () {
            instance = (T) this;
        }
    }
}
