// Replacement for DoozyUI (DoozyUI): UIManager - shows and hides the scene's UIElements by name and category (activating or deactivating their GameObjects; the animations are the UI's).
using UnityEngine;

namespace DoozyUI
{
    public static class UIManager
    {
        public static void ShowUiElement(string elementName, string elementCategory) { SetVisible(elementName, elementCategory, true); }

        public static void HideUiElement(string elementName, string elementCategory) { SetVisible(elementName, elementCategory, false); }

        static void SetVisible(string elementName, string elementCategory, bool visible)
        {
            foreach (GameObject go in EngineHost.SceneObjects())
                foreach (UIElement element in go.GetComponents<UIElement>())
                    if (element.elementName == elementName && element.elementCategory == elementCategory)
                        element.gameObject.SetActive(visible);
        }
    }
}
