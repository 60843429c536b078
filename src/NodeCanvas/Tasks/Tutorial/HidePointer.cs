/*
 * Hides the pointer image's object and kills any tweens on its transform, such as the looping
 * bounce that ShowPointer starts, then ends at once.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using DG.Tweening;

namespace NodeCanvas.Tasks.Tutorial
{
	[Category("AP2/Tutorial")]
	public class HidePointer : ActionTask 
	{
		/// <summary>
		/// Pointer UI object.
		/// </summary>
		[RequiredField]
		public BBParameter<UnityEngine.UI.Image> pointer;

		protected override void OnExecute()
		{
			pointer.value.gameObject.SetActive(false);
			pointer.value.transform.DOKill();

			EndAction();
		}
	}
}
