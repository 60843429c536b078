/*
 * Moves the player horizontally between trigger points with linear DOTween moves. Trigger-point
 * messages store the next target; MoveToNextStopPoint and MoveToEndPoint tween there while keeping
 * the current height. On arrival it either signals a stop or run point after a 0.1-second delay,
 * or reports the sector finished. currentPointType and endPoint are public and are not set in this
 * class.
 */
using DG.Tweening;
using UnityEngine;
using com.ootii.Messages;
using UnityEngine.Events;

namespace Probinsyano2 {

	public class PlayerMover : MonoBehaviour {

		[SerializeField]
		private float speed;

		[HideInInspector]
		public TriggerPointType currentPointType;
		[HideInInspector]
		public Vector3 endPoint;

		private Vector3 nextPoint;

		public UnityEvent OnMovementStarted;
		public UnityEvent OnMovementEnded;

		private void OnEnable () {
			MessageDispatcher.AddListener (MessageEvents.NEW_TRIGGER_POINT, StoreNextPoint);
		}

		private void OnDisable () {
			MessageDispatcher.RemoveListener (MessageEvents.NEW_TRIGGER_POINT, StoreNextPoint);
		}

		private void OnDestroy () {
			MessageDispatcher.RemoveListener (MessageEvents.NEW_TRIGGER_POINT, StoreNextPoint);
		}

		/// <summary>
		/// The message data must be a boxed Vector3, or the cast throws.
		/// </summary>
		private void StoreNextPoint (IMessage msg) {
			nextPoint = (Vector3) msg.Data;
		}

		public void MoveToNextStopPoint () {

			Vector3 reAdjustedPosition = new Vector3 (
				nextPoint.x,
				this.transform.position.y,
				nextPoint.z
			);

			// Duration uses only the x distance, so speed is in units per second along x: from x 2
			// to x 12 at speed 5 the move takes 2 seconds, whatever the z change. A speed of zero
			// gives an infinite or NaN duration.
			float distanceFromEnd = Mathf.Abs (this.transform.position.x - reAdjustedPosition.x);

			float movementTime = distanceFromEnd / speed;

			this.transform.DOMove (reAdjustedPosition, movementTime, false)
				.SetEase (Ease.Linear)
				.OnComplete (OnArrivalOnStartPoint);

			OnMovementStarted.Invoke ();

		}

		public void MoveToEndPoint () {

			

			Vector3 reAdjustedPosition = new Vector3 (
				endPoint.x,
				this.transform.position.y,
				endPoint.z
			);

			float distanceFromEnd = Mathf.Abs (this.transform.position.x - reAdjustedPosition.x);

			float movementTime = distanceFromEnd / speed;

			this.transform.DOMove (reAdjustedPosition, movementTime, false)
				.SetEase (Ease.Linear)
				.OnComplete (OnArrivalOnEndPoint);

			OnMovementStarted.Invoke ();

		}

		public void StopMovement () {
			this.transform.DOKill ();
		}

		private void OnArrivalOnStartPoint () {
			this.Invoke ("SignalPlayer", 0.1f);
		}

		/// <summary>
		/// Point types other than stop and run send nothing here.
		/// </summary>
		private void SignalPlayer () {
			if (currentPointType == TriggerPointType.StopPoint) {
				MessageDispatcher.SendMessage (MessageEvents.PLAYER_ARRIVED_STOP, 0);
				OnMovementEnded.Invoke ();
				return;
			}
			if (currentPointType == TriggerPointType.RunPoint) {
				MessageDispatcher.SendMessage (MessageEvents.PLAYER_ARRIVED_RUN, 0);
				return;
			}
		}

		private void OnArrivalOnEndPoint () {
			MessageDispatcher.SendMessage (MessageEvents.SECTOR_FINISHED, 0);
			OnMovementEnded.Invoke ();
		}
	}
}
