/*
 * On Start, puts this toggle into the ToggleGroup on its parent and, if set, turns it off and
 * fires its toggle-off click event.
 */
using DoozyUI;
using UnityEngine;
using UnityEngine.UI;

namespace GarleLin {
    public class ToggleGroupElement : MonoBehaviour{
        
        [SerializeField] protected UIToggle toggle;
        [SerializeField] protected bool toggleOffAtStart;

        void Start () {
            toggle.Toggle.group = transform.parent.GetComponent<ToggleGroup> ();
            if (toggleOffAtStart) {
                toggle.IsOn = false;   
                toggle.OnClickToggleOff.Invoke ();
            }
        }
    }
}
