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

            // Despawns the hostage's top object, the one PoolBoss spawned under itself, so the whole
            // hostage hierarchy returns to the pool, not just the collider child.
            Transform hostage = other.transform;
            while (hostage.parent != null && hostage.parent != PoolBoss.Trans)
                hostage = hostage.parent;
            PoolBoss.Despawn(hostage);
        }
    }
}
