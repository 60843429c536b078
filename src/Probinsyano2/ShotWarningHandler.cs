/*
 * Spawns pooled warning indicators under the tagged UI canvas, each first following the shot
 * origin, and keeps them in a queue. AttachIndicatorTo moves the oldest one onto a destructive
 * bullet, so warnings and destructive shots pair in FIFO order.
 */
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.CoreGameKit;

namespace Probinsyano2
{
    public class ShotWarningHandler : MonoBehaviour
    {
        [SerializeField] private Transform shotOrigin;
        [SerializeField] private Transform shotWarningPrefab;

        /// <summary>
        /// Static, so every handler shares one canvas lookup.
        /// </summary>
        private static Transform uiCanvas;
        private Transform UICanvas
        {
            get
            {
                if (uiCanvas == null)
                    uiCanvas = GameObject.FindGameObjectWithTag("UICanvas").transform;

                return uiCanvas;
            }
        }

        private Queue<ShotWarning> shotWarningIndicators = new Queue<ShotWarning>();

        public void SpawnIndicator()
        {
            // Instansiate Shot Warning indicator
            var go = DarkTonic.CoreGameKit.PoolBoss.Spawn(shotWarningPrefab, UICanvas.position, Quaternion.identity, UICanvas);
            go.rectTransform().localScale = Vector3.one; // Need to reset since it gets scaled 2x how its supposed to

            var indicator = go.GetComponent<ShotWarning>();
            shotWarningIndicators.Enqueue(indicator);
            // The indicator tracks the muzzle until a bullet is attached.
            indicator.followTarget = shotOrigin;
            indicator.uiCanvasRectTransform = UICanvas.rectTransform();
        }

        public void AttachIndicatorTo(Transform destructiveBullet, Transform destructiveTarget)
        {
            // Each call needs an earlier SpawnIndicator, because Dequeue on an empty queue throws.
            var indicator = shotWarningIndicators.Dequeue();
            indicator.AttachTo(destructiveBullet, destructiveTarget);
        }

        public void RemoveAllIndicators()
        {
            // Only indicators not yet attached are in the queue; attached ones despawn themselves.
            while (shotWarningIndicators.Count > 0)
            {
                var indicator = shotWarningIndicators.Dequeue().transform;
                DarkTonic.CoreGameKit.PoolBoss.Despawn(indicator);
            }
            shotWarningIndicators.Clear();
        }
    }
}
