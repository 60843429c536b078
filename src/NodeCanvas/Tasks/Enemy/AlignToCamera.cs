/*
 * Turns the agent to face the main camera on the horizontal plane, easing in each frame and
 * snapping to the final heading when the task stops.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Enemy
{
    using Node = NodeCanvas.Framework.Node;

    [Category("AP2/Enemies")]
    public class AlignToCamera : ActionTask
    {
        public BBParameter<float> speed = 1f;
        public BBParameter<float> minDelta = 0.1f;

        private Vector3 target = new Vector3();
        private Quaternion newRot;

        protected override void OnExecute()
        {
            // The heading is fixed once here, so camera movement during the turn is not followed.
            // Zeroing y keeps the turn to yaw about the agent's up axis.
            target = Camera.main.transform.position - agent.transform.position;
            target.y = 0;
            newRot = Quaternion.LookRotation(target, agent.transform.up);
        }
        protected override void OnUpdate()
        {
            agent.transform.rotation = Quaternion.Slerp(agent.transform.rotation, newRot, Time.deltaTime * speed.value);

            if (Quaternion.Angle(agent.transform.rotation, newRot) < minDelta.value)
                EndAction();
        }

        protected override void OnStop()
        {
            agent.transform.rotation = newRot;
        }
    }
}
