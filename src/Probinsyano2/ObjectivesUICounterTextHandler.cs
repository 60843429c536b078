/*
 * Writes an integer into a TextMeshPro label as plain digits.
 */
using UnityEngine;
using TMPro;

namespace Probinsyano2 {
    public class ObjectivesUICounterTextHandler : MonoBehaviour {
        [SerializeField] TextMeshProUGUI counterText;
        
        public void UpdateCounter(int value) {
            counterText.SetText(value.ToString());
        }
    }
}
