/*
 * Mirrors the aim ramp by fading the AimIK solver's position weight from 1 to 0 over lerpDuration
 * in a coroutine. The task ends when the fade finishes or, with endActionImmediate, ends at once
 * while the fade keeps running.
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
    public class BreakAim : ActionTask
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
                aimIK.solver.IKPositionWeight = Mathf.Clamp01(1 - timer / lerpDuration.value);
                yield return null;
            }

            if (!endActionImmediate.value)
                EndAction(success: true);
        }

        protected override void OnStop()
        {
            // The coroutine is stopped only when the task is waiting on it. With
            // endActionImmediate the fade outlives the task.
            if (!endActionImmediate.value)
                StopCoroutine(fade);
        }
    }
}
