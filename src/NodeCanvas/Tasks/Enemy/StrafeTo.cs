/*
 * Action that glides the agent toward a point of interest with SmoothDamp while turning it to face
 * that point. Each update feeds the current velocity to the animator's Speed float and to the
 * blackboard's Velocity variable. The point is picked by poiIndex when the action starts, and the
 * blackboard's active point is cleared while the agent moves. The action succeeds once the agent
 * is within minDelta of the point.
 */
namespace NodeCanvas.Tasks.Enemy
{
    using Framework;
    using System.Collections.Generic;
    using UnityEngine;

    using Probinsyano2;

    public class StrafeTo : ActionTask {
        public BBParameter<float> maxSpeed;
        public BBParameter<float> smoothTimeFactor = 0.3f;
        public BBParameter<float> angularSpeed;
        public BBParameter<int> poiIndex;
        public BBParameter<float> minDelta = 0.01f;
        public BBParameter<List<PointOfInterest>> pointsOfInterest;

        private Vector3 velocity;
        private float smoothTime;
        private Animator animator;
        private PointOfInterest pointOfInterest;
        private Variable<Vector3> vel;
        private const string speedParam = "Speed";
        private const string bbActivePointOfInterest = "ActivePointOfInterest";
        private const string bbVelocity = "Velocity";

        private float DistanceToTarget {
            get {
                return Vector3.Distance(agent.transform.position, pointOfInterest.Position);
            }
        }

        protected override string info {
            get {
                return string.Format("Move to point of interest {0}", poiIndex);
            }
        }

        protected override void OnExecute() {
            velocity = Vector3.zero;
            pointOfInterest = pointsOfInterest.value[poiIndex.value];
            // Smooth time scales with the starting distance: 10 units with factor 0.3 gives 3
            // seconds, so farther points take proportionally longer.
            smoothTime = Vector3.Distance(agent.transform.position, pointOfInterest.Position) * smoothTimeFactor.value;

            if (animator == null) {
                animator = agent.GetComponent<Animator>();
            }

            if (vel == null) {
                vel = blackboard.GetVariable<Vector3>(bbVelocity);
            }

            ownerBlackboard.SetValue(bbActivePointOfInterest, null);
        }

        protected override void OnUpdate() {
            // This uses the velocity left by the previous frame's SmoothDamp, so the first update
            // reports zero.
            animator.SetFloat(speedParam, velocity.magnitude);
            agent.transform.position = Vector3.SmoothDamp(agent.transform.position, pointOfInterest.Position, ref velocity, smoothTime, maxSpeed.value);
            agent.transform.rotation = Quaternion.RotateTowards(agent.transform.rotation, Quaternion.LookRotation(pointOfInterest.Position - agent.transform.position, Vector3.up), Time.deltaTime * angularSpeed.value);
            vel.value = velocity;
            if (DistanceToTarget < minDelta.value) {
                EndAction(true);
            }
        }
    }
}
