/*
 * Ramps the AimIK solver's position weight from 0 to 1 over lerpDuration in a coroutine. The task
 * either ends when the ramp finishes or, with endActionImmediate, ends at once while the ramp
 * keeps running.
 */
using System.Collections;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using RootMotion.FinalIK;
using UnityEngine;

namespace NodeCanvas.Tasks.Enemy
{
    using Node = NodeCanvas.Framework.Node;

    [Category("AP2/Enemies")]
    public class BeginAim : ActionTask
    {
        public BBParameter<float> lerpDuration;
        public BBParameter<bool> endActionImmediate;

        private AimIK aimIK;
        private Coroutine fade;

        protected override void OnExecute()
        {
            if (aimIK == null)
                aimIK = agent.GetComponent<AimIK>();

            fade = StartCoroutine(LerpSolverWeight());

            if (endActionImmediate.value)
                EndAction();
        }

        private IEnumerator LerpSolverWeight()
        {
            var timer = 0f;
            while (timer < lerpDuration.value)
            {
                timer += Time.deltaTime;
                // The weight is timer/duration and does not build on the current weight. A 0.5 s
                // duration at 60 fps gives about 0.033 after one frame, and the clamp holds 1 if
                // the last step overshoots.
                aimIK.solver.IKPositionWeight = Mathf.Clamp01(timer / lerpDuration.value);
                yield return null;
            }

            if (!endActionImmediate.value)
                EndAction(success: true);
        }

        protected override void OnStop()
        {
            if (!endActionImmediate.value)
                StopCoroutine(fade);
        }
    }
}
