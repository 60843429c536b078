/*
 * Moves the RectTransform of a serialized DoozyUI element to the given anchored position and logs
 * each call.
 */
using UnityEngine;
using DoozyUI;

namespace GarleLin {
    public class UIElementContext : MonoBehaviour {
        [SerializeField] UIElement element;

        public void Reposition(Vector2 position) {
            Debug.Log("Reposition: " + position);
            this.element.GetComponent<RectTransform>().anchoredPosition = position;
        }
    }
}
