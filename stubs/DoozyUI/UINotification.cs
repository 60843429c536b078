// Stand-in for DoozyUI (DoozyUI): UINotification - plain, a popup whose showing is the UI's; src only reaches the components on its GameObject.
using UnityEngine;

namespace DoozyUI
{
    public class UINotification : MonoBehaviour
    {
    }
}
