/*
 * Action task that shows or hides the running particle's GameObject to match the blackboard flag,
 * then finishes successfully in the same call.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Player{

	[Category("AP2/Player")]
	public class RunningActionTask : ActionTask {

		[RequiredField]
		public BBParameter<ParticleSystem> runningParticle;
		public BBParameter<bool> isPlayParticles;

		protected override void OnExecute() {
			runningParticle.value.gameObject.SetActive (isPlayParticles.value);
			EndAction (true);
		}
	}
}
