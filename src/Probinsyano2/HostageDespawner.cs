using UnityEngine;
using DarkTonic.CoreGameKit;

namespace Probinsyano2
{
    /// <summary>
    /// Returns a hostage to the pool when it enters this trigger; colliders on other layers are
    /// ignored.
    /// </summary>
    public class HostageDespawner : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {

        }

        void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.layer != LayerMask.NameToLayer("Hostage"))
            {
                return;
            }

            Debug.Log("Hostage Rescued");

            // Despawns the root so the whole hostage hierarchy returns to the pool, not just the
            // collider child.
            PoolBoss.Despawn(other.transform.root);
        }
    }
}
