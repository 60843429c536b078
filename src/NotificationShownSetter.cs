using UnityEngine;
using UnityEngine.UI;

public class NotificationShownSetter : MonoBehaviour
{
    private void Start()
    {
    }

    /// <summary>
    /// Writes the shared GarleLin.NotificationShown flag.
    /// </summary>
    public void SetNotificationShown(bool status)
    {
        GarleLin.NotificationShown.isShown = status;
    }
}
