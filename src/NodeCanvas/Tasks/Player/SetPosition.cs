/*
 * Action task that starts a DOTween local-position move of the bound transform to the given vector
 * over the given duration, and ends successfully at once without waiting for the tween.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using DG.Tweening;

namespace NodeCanvas.Tasks.Player{

	[Category("AP2/Player")]
	public class SetPosition : ActionTask {

		[RequiredField]
		public BBParameter<Transform> objectToTransform;
		[RequiredField]
		public BBParameter<Vector3> positionValue;
		[RequiredField]
		public BBParameter<float> duration;

		protected override void OnExecute() {
			objectToTransform.value.DOLocalMove (positionValue.value, duration.value, false);
			EndAction (true);
		}
	}

}
