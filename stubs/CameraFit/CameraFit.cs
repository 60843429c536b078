// Stand-in for CameraFit: plain, fitting the camera to the screen is the renderer's; a component to switch on and off.
using UnityEngine;

public class CameraFit : MonoBehaviour
{
}
