/*
 * Moves the camera between a zoomed-in and a zoomed-out framing in response to player messages:
 * arriving at a stop point zooms in, and running zooms out. Each zoom tweens height, pitch and
 * field of view over zoomSpeed with CameraFit disabled, and turns CameraFit back on when the
 * field-of-view tween completes. A separate pair of methods moves the camera onto a target and
 * back, keeping ProCamera2D off until the return tween finishes, so ZoomInOnTarget must run before
 * ZoomOutOnTarget.
 */
namespace Probinsyano2
{

    using DG.Tweening;
    using EasyEditor;
    using UnityEngine;
    using com.ootii.Messages;

    public class CameraHandler : MonoBehaviour
    {
        #region Serialized Fields
        [SerializeField]
        private Com.LuisPedroFonseca.ProCamera2D.ProCamera2D proCamera;

        [SerializeField]
        private CameraFit cameraFit;

        [Header("Zoom Speeds")]
        [SerializeField]
        private float zoomSpeed;
        [SerializeField]
        private float targetZoomSpeed;

        [Header("Zoom In")]
        [SerializeField]
        private float zoomInYPosition;
        [SerializeField]
        private float zoomInXRotation;
        [SerializeField]
        private float zoomInFOV;

        [Header("Zoom Out")]
        [SerializeField]
        private float zoomOutYPosition;
        [SerializeField]
        private float zoomOutXRotation;
        [SerializeField]
        private float zoomOutFOV;
        #endregion

        /// <summary>
        /// ZoomInOnTarget saves this position and ZoomOutOnTarget returns to it; it stays at zero
        /// until the first target zoom.
        /// </summary>
        private Vector3 originalPosition;

        [Header("Test")]
        public Transform target;
        public Vector3 offsets;

        #region Messages
        /// <summary>
        /// Listeners are added in OnEnable and removed in OnDisable and OnDestroy, so re-enabling
        /// adds them back.
        /// </summary>
        private void OnEnable() {
            MessageDispatcher.AddListener(MessageEvents.PLAYER_ARRIVED_STOP, OnPlayerArrived);
            MessageDispatcher.AddListener(MessageEvents.PLAYER_RUN, OnPlayerRun);
        }

        private void OnDisable() {
            MessageDispatcher.RemoveListener(MessageEvents.PLAYER_ARRIVED_STOP, OnPlayerArrived);
            MessageDispatcher.RemoveListener(MessageEvents.PLAYER_RUN, OnPlayerRun);
        }

        private void OnDestroy() {
            MessageDispatcher.RemoveListener(MessageEvents.PLAYER_ARRIVED_STOP, OnPlayerArrived);
            MessageDispatcher.RemoveListener(MessageEvents.PLAYER_RUN, OnPlayerRun);
        }

        private void OnPlayerArrived(IMessage msg) {
            ZoomIn();
        }

        private void OnPlayerRun(IMessage msg) {
            ZoomOut();
        }
        #endregion

        /// <summary>
        /// Zooms in on the player.
        /// </summary>
        [Inspector]
        public void ZoomIn() {

            cameraFit.enabled = false;

            transform.DOMoveY(zoomInYPosition, zoomSpeed);
            // Yaw and roll are forced to zero; only the pitch comes from the settings.
            transform.DORotate(new Vector3(zoomInXRotation, 0, 0), zoomSpeed);
            // Move, rotation and field of view share zoomSpeed, so all three finish together when
            // CameraFit is re-enabled.
            Camera.main.DOFieldOfView(zoomInFOV, zoomSpeed)
                .OnComplete(EnableCameraFit);
        }

        /// <summary>
        /// Zooms out on the player.
        /// </summary>
        [Inspector]
        public void ZoomOut() {

            cameraFit.enabled = false;

            transform.DOMoveY(zoomOutYPosition, zoomSpeed);
            transform.DORotate(new Vector3(zoomOutXRotation, 0, 0), zoomSpeed);
            Camera.main.DOFieldOfView(zoomOutFOV, zoomSpeed)
                .OnComplete(EnableCameraFit);
        }

        /// <summary>
        /// Zoom in on the target transform.
        /// </summary>
        /// <param name="target">Target.</param>
        /// <param name="offset">Offset.</param>
        /// <param name="speed">Speed.</param>
        public void ZoomInOnTarget(Transform target, Vector3 offset, float speed = 0) {
            // A speed of 0, the default, falls back to targetZoomSpeed, so ZoomInOnTarget(t, o)
            // takes targetZoomSpeed seconds.
            if (speed == 0) {
                speed = targetZoomSpeed;
            }

            // ProCamera2D stays off through both target zooms and is re-enabled only when the
            // ZoomOutOnTarget tween completes.
            proCamera.enabled = false;

            // A second call before zooming out overwrites this with the already zoomed-in
            // position.
            originalPosition = transform.position;

            Vector3 destination;
            // The destination is the target position plus the offset, taken once, so the tween
            // does not follow a target that moves.
            destination = new Vector3(target.position.x + offset.x, target.position.y + offset.y, target.position.z + offset.z);
            transform.DOMove(destination, speed)
                .SetEase(Ease.Linear);
        }

        /// <summary>
        /// Zooms out on the target
        /// </summary>
        /// <param name="speed">Speed.</param>
        public void ZoomOutOnTarget(float speed = 0) {
            if (speed == 0) {
                speed = targetZoomSpeed;
            }

            transform.DOMove(originalPosition, speed)
                .SetEase(Ease.Linear)
                .OnComplete(EnableProCamera);
        }

        private void EnableProCamera() {
            proCamera.enabled = true;
        }

        private void EnableCameraFit() {
            cameraFit.enabled = true;
        }

        /// <summary>
        /// Inspector hooks that run the target zoom using the public target and offsets fields.
        /// </summary>
        [Inspector]
        public void TargetZoomIn() {
            ZoomInOnTarget(target, offsets);
        }

        [Inspector]
        public void TargetZoomOut() {
            ZoomOutOnTarget();
        }
    }
}
