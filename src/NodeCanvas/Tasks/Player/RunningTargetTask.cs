/*
 * Action task that enables the two running targets by giving them their NormalTarget and
 * DestructiveTarget tags when the flag is true, and sets both to Untagged otherwise; it always
 * ends successfully.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Player{

	[Category("AP2/Player")]
	public class RunningTargetTask : ActionTask {

		[RequiredField]
		public BBParameter<GameObject> normalTarget;
		[RequiredField]
		public BBParameter<GameObject> destructiveTarget;
		public BBParameter<bool> isRunningEnable;

		protected override void OnExecute() {
			
			if (isRunningEnable.value == true) {
				normalTarget.value.tag = "NormalTarget";
				destructiveTarget.value.tag = "DestructiveTarget";
			} else {
				normalTarget.value.tag = "Untagged";
				destructiveTarget.value.tag = "Untagged";
			}

			EndAction (true);
		}
	}
}
