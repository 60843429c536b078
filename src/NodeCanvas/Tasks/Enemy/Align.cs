/*
 * Turns the agent toward the rotation of the point of interest that the blackboard holds as the
 * active one. The turn eases in each frame, and OnStop snaps the agent exactly onto that rotation,
 * skipping the snap when no point was found.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Probinsyano2;
using UnityEngine;

namespace NodeCanvas.Tasks.Enemy
{
    using Node = NodeCanvas.Framework.Node;

    [Category("AP2/Enemies")]
    public class Align : ActionTask
    {
        private static string bbActivePoi = "ActivePointOfInterest";
        private PointOfInterest pointOfInterest;

        public BBParameter<float> speed = 1f;
        public BBParameter<float> minDelta = 0.1f;
        public BBParameter<int> poiIndex = 0;

        protected override string info => $"Align to {poiIndex.value}";

        protected override void OnExecute()
        {
            pointOfInterest = blackboard.GetVariable<PointOfInterest>(bbActivePoi).value;

            if (pointOfInterest == null)
                EndAction();
        }

        protected override void OnUpdate()
        {
            // Slerp by deltaTime times speed covers a fixed share of the remaining angle each
            // frame, about 1.7% for speed 1 at 60 fps. The turn therefore only approaches the
            // target, and the minDelta test in degrees below is what ends it.
            agent.transform.rotation = Quaternion.Slerp(agent.transform.rotation, pointOfInterest.Rotation, Time.deltaTime * speed.value);

            if (Quaternion.Angle(agent.transform.rotation, pointOfInterest.Rotation) < minDelta.value)
                EndAction();
        }

        protected override void OnStop()
        {
            if (pointOfInterest == null)
                return;

            agent.transform.rotation = pointOfInterest.Rotation;
        }
    }
}
