/*
 * Keeps the first instance alive across scene loads as the static objectiveSystem, and destroys
 * the GameObject of any later copy.
 */
using UnityEngine;

namespace Probinsyano2
{
    public class ObjectivesSystem : MonoBehaviour
    {
        public static ObjectivesSystem objectiveSystem;

        private void Awake()
        {
            if (objectiveSystem == null)
            {
                objectiveSystem = this;
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
        }

    }
}
