/*
 * Stores one string under a fixed PlayerPrefs key and hands it back through OnLoadedEvent.
 * SetString buffers a value for the parameterless Save. Load raises the event only when the key
 * holds a non-empty value and logs otherwise.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Gacha {
    public class PlayerPrefsStringSaveLoad : MonoBehaviour{
        [SerializeField] protected string key;
        [SerializeField] protected bool loadAtStart;
        /// <summary>
        /// Buffer filled by SetString and written by Save().
        /// </summary>
        protected string str;

        public LoadedEvent OnLoadedEvent;

        [Serializable]
        public class LoadedEvent : UnityEvent<string>{
        }

        void Start(){
            if (loadAtStart) {
                Load ();
            }
        }

        public void SetString(string s){
            str = s;
        }

        public void Save(string s){
            PlayerPrefs.SetString (key, s);
        }

        public void Save () {
            Save (str);
        }

        public void Load () {
            string json = PlayerPrefs.GetString (key, string.Empty);
            if (string.IsNullOrEmpty (json)) {
                Debug.Log ("key is null" + key);
                return;
            }

            if (OnLoadedEvent != null) {
                OnLoadedEvent.Invoke (json);
            }
        }

    }
}
