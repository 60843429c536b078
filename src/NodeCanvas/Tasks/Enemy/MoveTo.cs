/*
 * Moves the agent with SmoothDamp to one entry of a point-of-interest list, turning toward it and
 * feeding its local velocity to the animator and to the blackboard Velocity variable. On start it
 * clears the active point and the cover animator floats. On stop it either publishes the reached
 * point and its cover type, or clears them again if the agent stopped short. Align and Hide read
 * that active point, and EnableRigidbody reads the velocity.
 */
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Probinsyano2;
using UnityEngine;

namespace NodeCanvas.Tasks.Enemy
{
    using Node = NodeCanvas.Framework.Node;

    [Category("AP2/Enemies")]
    public class MoveTo : ActionTask
    {
        public BBParameter<float> maxSpeed;
        public BBParameter<float> angularSpeed;
        public BBParameter<float> smoothTimeFactor = 0.3f;
        public BBParameter<float> minDelta = 0.01f;
        public bool faceDestination = true;
        public BBParameter<int> poiIndex;
        public BBParameter<List<PointOfInterest>> pointsOfInterest;

        private float DistanceToTarget => Vector3.Distance(agent.transform.position, targetPosition);
        /// <summary>
        /// SmoothDamp's running world-space velocity, reset each run so a new move starts from
        /// rest.
        /// </summary>
        private Vector3 velocity;
        private float smoothTime;
        private Animator animator;
        private PointOfInterest pointOfInterest;
        private Variable<Vector3> vel;
        private Vector3 targetPosition;

        private const string speedParam = "Speed";
        private const string strafeParam = "StrafeSpeed";
        private const string coverHeightParam = "CoverHeight";
        private const string coverDirectionParam = "CoverDirection";
        private const string bbActivePointOfInterest = "ActivePointOfInterest";
        private const string bbVelocity = "Velocity";

        protected override string info =>
            "Move to point of interest " + poiIndex;

        protected override void OnExecute()
        {
            velocity = Vector3.zero;

            pointOfInterest = pointsOfInterest.value[poiIndex.value];
            targetPosition = pointOfInterest.Position;
            // smoothTime scales with the starting distance, so 10 m × 0.3 gives 3 s and long moves
            // take proportionally longer. It is not updated while moving.
            smoothTime = Vector3.Distance(agent.transform.position, targetPosition) * smoothTimeFactor.value;

            if (animator == null)
                animator = agent.GetComponent<Animator>();

            // The variable is fetched once and written every frame after that.
            if (vel == null)
                vel = blackboard.GetVariable<Vector3>(bbVelocity);

            // Cleared at start so the previous point is not active while the agent travels.
            ownerBlackboard.SetValue(bbActivePointOfInterest, null);
            AssignAnimatorCoverParams(animator, CoverType.None);
        }

        protected override void OnUpdate()
        {
            agent.transform.position = Vector3.SmoothDamp(agent.transform.position, targetPosition, ref velocity, smoothTime, maxSpeed.value);

            if (faceDestination)
            {
                // angularSpeed is in degrees per second, so 180 at 60 fps allows 3° per frame.
                agent.transform.rotation = Quaternion.RotateTowards(agent.transform.rotation,
                Quaternion.LookRotation(targetPosition - agent.transform.position, Vector3.up),
                Time.deltaTime * angularSpeed.value);
            }

            // Converts world velocity into the agent's axes. An agent facing world +X and moving
            // +X at 2 m/s gets local (0,0,2), so Speed is 2 and StrafeSpeed is 0.
            var localVel = agent.transform.InverseTransformDirection(velocity.normalized) * velocity.magnitude;
            vel.value = localVel;

            animator.SetFloat(speedParam, localVel.z);
            animator.SetFloat(strafeParam, localVel.x);

            if (DistanceToTarget < minDelta.value)
                EndAction(true);
        }

        protected override void OnStop()
        {
            animator.SetFloat(speedParam, 0);
            animator.SetFloat(strafeParam, 0);

            // Uses the same distance test as OnUpdate to tell an arrival from an interruption.
            if (DistanceToTarget >= minDelta.value)
            {
                ownerBlackboard.SetValue(bbActivePointOfInterest, null);
                AssignAnimatorCoverParams(animator, CoverType.None);
            }
            else
            {
                // Closes the small remaining gap and zeroes the published velocity so the agent
                // rests exactly on the point.
                agent.transform.position = targetPosition;
                vel.value = Vector3.zero;

                if (pointOfInterest != null)
                {
                    ownerBlackboard.SetValue(bbActivePointOfInterest, pointOfInterest);
                    AssignAnimatorCoverParams(animator, pointOfInterest.Cover);
                }
            }
        }

        private void AssignAnimatorCoverParams(Animator animator, CoverType cover)
        {
            // The mapping is None (0, 0), Low (1, 0), HighLeftCorner (2, -1) and HighRightCorner
            // (2, 1). A value with no case leaves both floats unchanged.
            switch (cover)
            {
                case CoverType.None:
                    animator.SetFloat(coverHeightParam, 0);
                    animator.SetFloat(coverDirectionParam, 0);
                    break;
                case CoverType.Low:
                    animator.SetFloat(coverHeightParam, 1f);
                    animator.SetFloat(coverDirectionParam, 0);
                    break;
                case CoverType.HighLeftCorner:
                    animator.SetFloat(coverHeightParam, 2);
                    animator.SetFloat(coverDirectionParam, -1);
                    break;
                case CoverType.HighRightCorner:
                    animator.SetFloat(coverHeightParam, 2);
                    animator.SetFloat(coverDirectionParam, 1);
                    break;
            }
        }
    }
}
