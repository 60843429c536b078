/*
 * Extends the Core GameKit world variable listener so that each int or float update, after the
 * base handling, also writes the new value into an optional TextMeshPro label. It then fires an
 * inspector-set UnityEvent.
 */
using DarkTonic.CoreGameKit;
using UnityEngine;
using UnityEngine.Events;

namespace Probinsyano2
{
    /// <summary>
    /// To be attached to UI Canvas Controllers instead of WorldVariableListener for additional functionality
    /// </summary>
    public class WorldVariableListenerCustom : WorldVariableListener
    {
        [SerializeField]
        private UnityEvent OnValueUpdated;

        [SerializeField]
        private TMPro.TextMeshProUGUI text;

        public override void UpdateValue(int newValue, int oldVal)
        {
            base.UpdateValue(newValue, oldVal);
            if(text != null)
            {
                // The value uses plain ToString with no formatting, so 2.5 shows as "2.5".
                text.text = newValue.ToString();
            }
            OnValueUpdated.Invoke();
        }

        public override void UpdateFloatValue(float newValue, float oldVal)
        {
            base.UpdateFloatValue(newValue, oldVal);
            if(text != null)
            {
                text.text = newValue.ToString();
            }
            OnValueUpdated.Invoke();
        }
    }
}
