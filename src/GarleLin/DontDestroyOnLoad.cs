/*
 * Keeps its object alive across scene loads, from its first Start onward.
 */
using UnityEngine;

namespace GarleLin {
	public class DontDestroyOnLoad : MonoBehaviour {
		void Start() {
			DontDestroyOnLoad(gameObject);
		}
	}
}
