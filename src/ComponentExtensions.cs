using UnityEngine;

/// <summary>
/// UI code reaches a component's RectTransform through this, in extension or static form.
/// </summary>
public static class ComponentExtensions
{
    public static RectTransform rectTransform(this Component component)
    {
        return component.transform as RectTransform;
    }
}
