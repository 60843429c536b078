/*
 * Spawns pooled effects through PoolBoss, either at this object's position or at a stored hit
 * position, using the inspector offset and rotation. It keeps the VFXCleanup component of each
 * spawn in linkedVfx. While followObject is set, Update moves every linked effect to this object's
 * position plus the offset on each frame. DoManualCleanup and SetTiedObject forward to every
 * linked effect, so they reach only effects spawned since the last enable.
 */
using DarkTonic.CoreGameKit;
using System.Collections.Generic;
using UnityEngine;

namespace Probinsyano2
{
    public class VFXHandler : MonoBehaviour
    {
        public List<VFXCleanup> linkedVfx;
        public float xOffset, yOffset, zOffset;
        public float xRotation, yRotation, zRotation;
        public Vector3 hitPosition;
        public bool followObject;

        public void OnEnable()
        {
            // Clearing the list only forgets earlier spawns; it does not despawn them.
            linkedVfx.Clear();
        }

        public void OnDisable()
        {
        }

        void Update()
        {
            if(followObject)
            {
                if (gameObject.activeSelf)
                {
                    foreach (VFXCleanup vfx in linkedVfx)
                    {
                        vfx.mySystem.gameObject.transform.position 
                        = gameObject.transform.position + new Vector3(xOffset, yOffset, zOffset);
                    }
                }
            }
        }

        public void DoManualCleanup()
        {
            foreach(VFXCleanup vfx in linkedVfx)
            {
                vfx.ManualCleanup();
            }
        }

        /// <summary>
        /// Call SetHitPosition first, or the spawn uses whatever hitPosition was last set.
        /// </summary>
        public void CreateVFXFromHitPosition(string name)
        {
            var spawnedObject = PoolBoss.Spawn(name, hitPosition + new Vector3(xOffset, yOffset, zOffset), Quaternion.Euler(xRotation, yRotation, zRotation), PoolBoss.Trans);

            if (spawnedObject != null)
            {
                // This moves the spawn back to the bare hit point, so the offset given to Spawn
                // does not last, while the rotation does.
                spawnedObject.position = new Vector3(hitPosition.x, hitPosition.y, hitPosition.z);
                VFXCleanup cleanupVfx = spawnedObject.gameObject.GetComponent<VFXCleanup>();
                // Spawned prefabs are expected to carry VFXCleanup; without it, GetComponent gives
                // null and null is added to the list.
                linkedVfx.Add(cleanupVfx);
            }
        }

        public void CreateVFX(string name)
        {
            var spawnedObject = PoolBoss.Spawn(name, gameObject.transform.position + new Vector3(xOffset, yOffset, zOffset), Quaternion.Euler(xRotation, yRotation, zRotation), PoolBoss.Trans);
            if (spawnedObject != null)
            {
                VFXCleanup cleanupVfx = spawnedObject.gameObject.GetComponent<VFXCleanup>();
                linkedVfx.Add(cleanupVfx);
            }
        }

        public void SetTiedObject(GameObject tiedObject)
        {
            foreach (VFXCleanup vfx in linkedVfx)
            {
                vfx.tiedObject = tiedObject;
            }
        }

        public void SetHitPosition(Transform hitTransform)
        {
            hitPosition = hitTransform.position;
        }
    }
}
