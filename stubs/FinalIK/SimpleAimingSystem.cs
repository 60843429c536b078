// Stand-in for Final IK's demo scripts (RootMotion.Demos): SimpleAimingSystem - plain, a component switched on and off; the aiming poses are the animation's.
using UnityEngine;

namespace RootMotion.Demos
{
    public class SimpleAimingSystem : MonoBehaviour { }
}
