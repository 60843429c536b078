/*
 * Action that waits delay seconds, fires the animator's Aim trigger once, then ramps the AimIK
 * weight from 0 to 1 over aimIKLerpDuration and ends at delay plus that duration.
 */
namespace NodeCanvas.Tasks.Enemy
{
    using NodeCanvas.Framework;
    using ParadoxNotion.Design;

    using RootMotion.FinalIK;
    using UnityEngine;

    [Category("AP2/Enemies")]
	public class Peek : ActionTask {
		public BBParameter<float> aimIKLerpDuration;
		public BBParameter<float> delay;
		public bool lerpAimIKWeights = true;

		private Animator animator;
		private AimIK aimIk;
		private bool isTriggered;
		private const string animatorParam = "Aim";

		protected override void OnExecute() {
			if (animator == null) {
				animator = agent.GetComponent<Animator>();
			}

			if (aimIk == null) {
				aimIk = agent.GetComponent<AimIK>();
			}
			isTriggered = false;
		}

		protected override void OnUpdate() {
			if (elapsedTime < delay.value) {
				return;
			}

			// This check runs before the trigger block, so the action can end only on an update
			// after the trigger has fired.
			if (isTriggered && elapsedTime >= (delay.value + aimIKLerpDuration.value)) {
				EndAction();
				return;
			}

			if (!isTriggered) {
				isTriggered = true;
				animator.SetTrigger(animatorParam);
			}

			if (lerpAimIKWeights) {
				if (aimIKLerpDuration.value > 0) {
					// Example: delay 0.5 and duration 1 give weight 0.5 at elapsed 1.0, and 1 from
					// elapsed 1.5.
					aimIk.solver.IKPositionWeight = Mathf.Clamp01((elapsedTime - delay.value) / aimIKLerpDuration.value);
				} else {
					aimIk.solver.IKPositionWeight = 1;
				}
			}
		}

		protected override void OnStop() {
			// Stopping mid-ramp snaps the weight straight to 1.
			if (lerpAimIKWeights) {
				aimIk.solver.IKPositionWeight = 1;
			}
		}
	}
}
