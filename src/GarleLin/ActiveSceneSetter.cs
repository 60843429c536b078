/*
 * Declares a component whose Awake is empty, so adding it does nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GarleLin {
	public class ActiveSceneSetter : MonoBehaviour {
		void Awake () {
		}

	}
}
