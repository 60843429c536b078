/*
 * Estimates this object's velocity each frame as the position change divided by unscaled frame
 * time, so time-scale changes do not affect it. For example, moving 0.5 units in a 0.02 s frame
 * gives 25 units per second.
 */
using UnityEngine;

namespace Probinsyano2 {
    public class AimTargetTracker : MonoBehaviour {
        private Vector3 velocity;
        private Vector3 previousPos;

        public Vector3 Velocity { get { return velocity; } }

        // Use this for initialization
        void Start() {
            previousPos = transform.position;
        }

        // Update is called once per frame
        void Update() {
            velocity = (transform.position - previousPos) / Time.unscaledDeltaTime;
            previousPos = transform.position;
        }
    }
}
