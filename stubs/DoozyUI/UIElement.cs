// Replacement for DoozyUI (DoozyUI): UIElement - a piece of UI that UIManager shows and hides by its name and category.
using UnityEngine;

namespace DoozyUI
{
    public class UIElement : MonoBehaviour
    {
        public string elementName = "";
        public string elementCategory = "Uncategorized";
    }
}
