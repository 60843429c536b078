/*
 * Holds inspector references to the powerup buttons object and a target object.
 */
using UnityEngine;

namespace Probinsyano2
{
    public class PowerupsUiReference : MonoBehaviour
    {
        public GameObject powerupButtons;
        public GameObject target;
    }
}
