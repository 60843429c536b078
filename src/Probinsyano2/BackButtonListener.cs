/*
 * Raises OnBackButtonPressed on the frame the Escape key goes down, which is how Unity reports the
 * Android back button.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Probinsyano2 {
    public class BackButtonListener : MonoBehaviour {
        public UnityEvent OnBackButtonPressed;

        // Update is called once per frame
        void Update() {
            if(Input.GetKeyDown(KeyCode.Escape)) {
                if(OnBackButtonPressed != null) {
                    OnBackButtonPressed.Invoke();
                }
            }
        }
    }
}
