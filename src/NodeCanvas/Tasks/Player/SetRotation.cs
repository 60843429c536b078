/*
 * Action task that starts a DOTween rotation of the bound transform to the given Euler angles over
 * the given duration; the task ends immediately while the tween runs on.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using DG.Tweening;

namespace NodeCanvas.Tasks.Player{

	[Category("AP2/Player")]
	public class SetRotation : ActionTask {

		[RequiredField]
		public BBParameter<Transform> objectToRotate;
		[RequiredField]
		public BBParameter<Vector3> rotationValue;
		[RequiredField]
		public BBParameter<float> duration;

		protected override void OnExecute() {
			objectToRotate.value.DORotate (rotationValue.value, duration.value);
			EndAction (true);
		}
	}

}
