/*
 * Enables the pointer image and starts an endless one-second punch of 70 units upward, looped
 * incrementally, then ends without waiting for the tween; DOKill on the transform stops it.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine.UI;
using DG.Tweening;

namespace NodeCanvas.Tasks.Tutorial
{
	[Category("AP2/Tutorial")]
	public class ShowGrenadePointer : ActionTask 
	{
		/// <summary>
		/// Pointer UI object.
		/// </summary>
		[RequiredField]
		public BBParameter<Image> pointer;

		protected override void OnExecute()
		{
			pointer.value.enabled = true;
			pointer.value.transform.DOPunchPosition(new Vector3(0f,70f,0f), 1f, 1, 0f, false).SetLoops(-1, LoopType.Incremental);

			EndAction();
		}
	}
}
