/*
 * Throws a grenade along a curved path and then resets it. ThrowGrenade reparents it, lifts
 * waypoint 0 to an arc apex, tweens along the waypoint positions for 0.75 seconds and sets a timer
 * of the same length for GrenadeExplode, which sends the explosion message at waypoint 1, restores
 * the parent and snaps back to the start.
 */
using DG.Tweening;
using com.ootii.Messages;
using UnityEngine;
using UnityEngine.Events;
using Timers;

namespace Probinsyano2 {
	public class GrenadeThrow : MonoBehaviour {
		
		[SerializeField]
		private UnityEvent OnGrenadeExploded;
		[SerializeField]
		private TrailRenderer grenadeTrail;
		[SerializeField] 
		private Transform[] grenadeWayPoint;

		[SerializeField]
		private Vector3[] wayPoints;
		[SerializeField]
		private Transform startPosition;

		[SerializeField]
		private Transform ThrowParent, OriginalParent;

		private Vector3 curve;

		private void Start () {
			grenadeTrail.enabled = false; 
		}

		public void ThrowGrenade () {
			this.transform.parent = ThrowParent;
			// The apex is the midpoint toward waypoint 1 raised 2.5 units; from (0,0,0) to (4,2,0)
			// it is (2,3.5,0).
			curve.x = this.transform.position.x + (grenadeWayPoint [1].position.x - this.transform.position.x) / 2;
			curve.y = this.transform.position.y + (grenadeWayPoint [1].position.y - this.transform.position.y) / 2 + 2.5f;
			curve.z = this.transform.position.z + (grenadeWayPoint [1].position.z - this.transform.position.z) / 2;

			grenadeWayPoint [0].position = curve;

			// wayPoints must be at least as long as grenadeWayPoint, because each transform
			// position is copied by index.
			for (int i = 0; i < grenadeWayPoint.Length; i++) {
				wayPoints [i] = grenadeWayPoint [i].position;
			}
			grenadeTrail.enabled = true;
			this.transform.DOPath (wayPoints, 0.75f, PathType.CatmullRom, PathMode.Full3D, 100, Gizmos.color = Color.red);

			Timers.TimersManager.SetTimer (this, 0.75f, GrenadeExplode);


		}

		public void GrenadeExplode () {
			grenadeTrail.enabled = false;
			MessageDispatcher.SendMessageData ("SpawnGrenadeExplosion", wayPoints [1]);
			this.transform.parent = OriginalParent;

			this.transform.DOMove (startPosition.position, 0, false);
			OnGrenadeExploded.Invoke ();
			MessageDispatcher.SendMessage ("GrenadeExploded");
		}
	}
}
