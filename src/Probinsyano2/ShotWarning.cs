/*
 * UI indicator that tracks a world transform on the canvas, first the shot origin and then a
 * destructive bullet once AttachTo supplies one. While attached, it shrinks as the bullet nears
 * its aim target. It returns itself to the PoolBoss pool when the bullet comes within minDistance
 * or the followed object goes inactive.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DarkTonic.CoreGameKit;

namespace Probinsyano2
{
    public class ShotWarning : MonoBehaviour
    {
        [SerializeField] private Transform bulletDeflectionVfx;
        [SerializeField] private Image raycastableImage;
        [SerializeField] private RectTransform spriteRectTransform;
        public Transform aimTarget;
        [SerializeField] private float maxDistance = 3f;
        [SerializeField] private float minDistance = 0.2f;

        public Transform followTarget;
        private static Camera mainCam;

        public RectTransform uiCanvasRectTransform;
        private Vector3 result = new Vector3();

        [System.Serializable]
        public class BulletDeflectedEvent : UnityEvent<Transform, Transform> { }
        public BulletDeflectedEvent OnBulletDeflected;

        private void Update()
        {
            if (mainCam == null)
                mainCam = Camera.main;

            // When the followed object is inactive, the indicator despawns and skips the rest of
            // the frame.
            if (followTarget.gameObject.activeInHierarchy)
                HandleFollow();
            else 
            {
                DarkTonic.CoreGameKit.PoolBoss.Despawn(transform);
                return;
            }

            // No aim target means the indicator is still following the shot origin, so no scaling
            // applies.
            if (aimTarget == null)
                return;

            var dist = Vector3.Distance(aimTarget.position, followTarget.position);
            HandleScaling(dist);

            if (dist < minDistance)
            {
                DarkTonic.CoreGameKit.PoolBoss.Despawn(transform);
                // Cleared so a reused instance has no aim target until AttachTo sets one.
                aimTarget = null;
            }
        }

        private void OnSpawned()
        {
            // A pooled indicator comes back at full size, not at the scale its last bullet left.
            spriteRectTransform.localScale = Vector3.one;
        }

        public void DespawnBulletFollowTarget()
        {
            // Returns without deflecting when GetAmmoBool() is true or GetShootingEnable() is
            // false.
            if (WeaponReloader.GetAmmoBool() == true || 
                PlayerController.GetShootingEnable() == false)
                return;

            // Only a follow target on layer 30 is deflected; the UnityEvent and message go out
            // before the bullet is despawned.
            if (followTarget.gameObject.layer == 30)
            {
                if (OnBulletDeflected != null)
                    OnBulletDeflected.Invoke(bulletDeflectionVfx, followTarget);

                com.ootii.Messages.MessageDispatcher.SendMessageData(MessageEvents.BULLET_DEFLECTED, followTarget.position, 0f);
                DarkTonic.CoreGameKit.PoolBoss.Despawn(followTarget.transform);
            }
        }

        public void AttachTo(Transform followTarget, Transform aimTarget)
        {
            this.followTarget = followTarget;
            this.aimTarget = aimTarget;
            raycastableImage.raycastTarget = true;
        }

        private void HandleFollow()
        {
            var screenPoint = mainCam.WorldToViewportPoint(followTarget.position);
            var rect = this.rectTransform();

            // Maps viewport 0..1 to coordinates centred on the canvas, so width 1920 and x 0.75
            // give 1440 − 960 = 480.
            result.x = screenPoint.x * uiCanvasRectTransform.sizeDelta.x - uiCanvasRectTransform.sizeDelta.x * 0.5f;
            result.y = screenPoint.y * uiCanvasRectTransform.sizeDelta.y - uiCanvasRectTransform.sizeDelta.y * 0.5f;
            
            rect.anchoredPosition = result;
        }

        private void HandleScaling(float dist)
        {
            // Scale falls linearly from 1 at maxDistance to 0 at minDistance. With 3 and 0.2, a
            // distance of 1.6 gives 1.4/2.8 = 0.5; at maxDistance or beyond the scale is left as
            // is.
            if (dist < maxDistance)
                spriteRectTransform.localScale = Vector3.one * Mathf.Clamp01((dist - minDistance) / (maxDistance - minDistance));
        }
    }
}
