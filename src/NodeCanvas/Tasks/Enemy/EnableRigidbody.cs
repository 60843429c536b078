/*
 * After delay seconds, hands the agent's Rigidbody to physics and starts it with the blackboard
 * Velocity value that MoveTo writes.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Enemy
{
    [Category("AP2/Enemies")]
    public class EnableRigidbody : ActionTask<Rigidbody>
    {
        public float delay;

        protected override void OnExecute()
        {
            // Running the check here lets a zero delay take effect on the first frame.
            OnUpdate();
        }

        protected override void OnUpdate()
        {
            if (elapsedTime < delay)
                return;

            agent.velocity = blackboard.GetValue<Vector3>("Velocity");
            agent.isKinematic = false;

            EndAction();
        }
    }
}
