// Replacement for DoozyUI (DoozyUI): UIToggle - wraps the UnityEngine.UI.Toggle on its GameObject, with its toggle-off click event.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DoozyUI
{
    public class UIToggle : MonoBehaviour
    {
        /// <summary>Listeners run when the toggle is clicked off.</summary>
        public UnityEvent OnClickToggleOff = new UnityEvent();

        /// <summary>The Toggle on this GameObject.</summary>
        public Toggle Toggle { get { return GetComponent<Toggle>(); } }

        public bool IsOn
        {
            get { return Toggle.isOn; }
            set { Toggle.isOn = value; }
        }
    }
}
