/*
 * Plays the Hide animation trigger once delay has passed, then holds cover for the behaviour's
 * CoverTime. Meanwhile it can fade out AimIK and turn toward the active point of interest that
 * MoveTo publishes on arrival. The task ends delay + CoverTime after it starts, and OnStop forces
 * the final aim weight and rotation.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Probinsyano2;
using UnityEngine;
using RootMotion.FinalIK;

namespace NodeCanvas.Tasks.Enemy
{
    using Node = NodeCanvas.Framework.Node;

    [Category("AP2/Enemies")]
    public class Hide : ActionTask
    {
        private const string trigger = "Hide";
        private const string bbActivePoi = "ActivePointOfInterest";

        public BBParameter<float> aimIKLerpDuration;
        public bool lerpAimIKWeights = true;
        public BBParameter<float> delay;
        public BBParameter<EnemyShootBehaviour> shootBehaviour;
        public BBParameter<bool> alignToActivePointOfInterest;
        public BBParameter<float> angularSpeedFactor;

        private Animator animator;
        private AimIK aimIk;
        private PointOfInterest pointOfInterest;
        private bool isTriggered;

        protected override void OnExecute()
        {
            if (animator == null)
                animator = agent.GetComponent<Animator>();
            if (aimIk == null)
                aimIk = agent.GetComponent<AimIK>();

            pointOfInterest = blackboard.GetVariable<PointOfInterest>(bbActivePoi).value;

            isTriggered = false;
        }

        protected override void OnUpdate()
        {
            if (elapsedTime < delay.value)
                return;

            // The end check comes before the trigger, so with CoverTime 0 the task ends as soon as
            // delay passes, without playing Hide.
            if (elapsedTime >= shootBehaviour.value.CoverTime + delay.value)
            {
                EndAction();
                return;
            }

            // The trigger frame does not rotate; alignment starts on the next frame.
            if (!isTriggered)
            {
                isTriggered = true;
                animator.SetTrigger(trigger);
            }
            else if (alignToActivePointOfInterest.value)
            {
                agent.transform.rotation = Quaternion.Slerp(agent.transform.rotation,
                pointOfInterest.Rotation, Time.deltaTime * angularSpeedFactor.value);
            }

            if (lerpAimIKWeights)
            {
                // The fade runs from 1 at delay to 0 at delay + duration and ignores the current
                // weight. With delay 0.2, duration 0.5 and elapsed 0.45, the weight is 1 -
                // 0.25/0.5 = 0.5.
                if (aimIKLerpDuration.value > 0)
                    aimIk.solver.IKPositionWeight = 1 - Mathf.Clamp01((elapsedTime - delay.value) / aimIKLerpDuration.value);
                else
                    aimIk.solver.IKPositionWeight = 0;
            }
        }

        protected override void OnStop()
        {
            if (lerpAimIKWeights)
                aimIk.solver.IKPositionWeight = 0;

            if (alignToActivePointOfInterest.value)
                agent.transform.rotation = pointOfInterest.Rotation;
        }
    }
}
