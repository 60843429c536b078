using UnityEngine;

namespace GarleLin {
	/// <summary>
	/// One live instance of T: the one in the scene, or a new object holding it when there is none.
	/// </summary>
	public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
		private static T instance;

		public static T Instance {
			get {
				if (instance == null) {
					instance = FindObjectOfType<T>();
				}
				if (instance == null) {
					instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
				return instance;
			}
		}
	}
}
