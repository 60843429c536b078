using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

namespace GarleLin {
    [ExecuteInEditMode]
	public class EditorFocusActivator : MonoBehaviour {
		// Use this for initialization
		void Start () {
            #if UNITY_EDITOR
            gameObject.hideFlags = HideFlags.HideAndDontSave;
			if (SceneView.lastActiveSceneView.hasFocus) {
				gameObject.SetActive(true);
			} else {
				gameObject.SetActive(false);
			}
            #endif
		}
	}
}
