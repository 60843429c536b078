/*
 * Keeps an id in memory through SetId, and Save writes it to PlayerPrefs under the serialized
 * prefsId key. Load reads the value back and raises OnLoadIdEvent with it, on demand or at Start
 * if isLoadAtStart is set.
 */
using System;

using UnityEngine;
using UnityEngine.Events;

namespace GarleLin {
	public class ActiveIdCache: MonoBehaviour {
		#region Events
		[Serializable]
		public class LoadIdEvent : UnityEvent<string> { }
		
		public LoadIdEvent OnLoadIdEvent;
		#endregion

		[SerializeField] string prefsId;
		[SerializeField] bool isLoadAtStart;

		protected string id;

		void Start() {
			if (isLoadAtStart) {
				Load();
			}
		}

		public void SetId(string id) {
			this.id = id;
		}

		/// <summary>
		/// Writes the given id without changing the in-memory field.
		/// </summary>
		public void Save(string id) {
			PlayerPrefs.SetString(prefsId, id);
		}

		public void Save() {
			Save(id);
		}

		public void Load() {
			var savedId = PlayerPrefs.GetString(prefsId, string.Empty);
		
			// If no entry or an empty one is stored, Load returns early, so listeners never
			// receive an empty id.
			if (string.IsNullOrEmpty(savedId)) {
				return;
			}

			if (OnLoadIdEvent != null) {
				OnLoadIdEvent.Invoke(savedId);
			}
		}
	}
}
