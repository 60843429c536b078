/*
 * Raises OnSingleScene at Start only when exactly one scene is loaded, such as when this scene is
 * opened alone rather than additively.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace GarleLin {
	public class SingleSceneDispatch : MonoBehaviour {
		public UnityEvent OnSingleScene;

		// Use this for initialization
		void Start () {
			if (SceneManager.sceneCount == 1) {
				if (OnSingleScene != null) {
					OnSingleScene.Invoke();
				}
			}
		}
	}
}
