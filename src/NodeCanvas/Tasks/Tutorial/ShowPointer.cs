/*
 * Places the pointer over a world object and starts it bouncing: the target's viewport position is
 * scaled into canvas-centred coordinates and shifted by offsets, then the pointer is shown with an
 * endless punch tween.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using DG.Tweening;

namespace NodeCanvas.Tasks.Tutorial
{
	[Category("AP2/Tutorial")]
	public class ShowPointer : ActionTask 
	{
		/// <summary>
		/// UI Canvas.
		/// </summary>
		[RequiredField]
		public BBParameter<RectTransform> uiCanvas;
		/// <summary>
		/// Pointer UI object.
		/// </summary>
		[RequiredField]
		public BBParameter<UnityEngine.UI.Image> pointer;
		/// <summary>
		/// Target UI object.
		/// </summary>
		[RequiredField]
		public BBParameter<GameObject> target;

		/// <summary>
		/// Position offsets.
		/// </summary>
		[RequiredField]
		public Vector2 offsets;

		protected override void OnExecute()
		{
			Vector3 targetPosOnScreen = Camera.main.WorldToViewportPoint(target.value.transform.position);
			RectTransform pointerRect = pointer.value.rectTransform;
			// Viewport coordinates run 0..1 from the bottom-left, while this position is taken
			// from the canvas centre; e.g. x 0.75 on an 800-wide canvas gives 600 - 400 = 200.
			Vector3 uiLocalPos = new Vector3((targetPosOnScreen.x * uiCanvas.value.sizeDelta.x) - (uiCanvas.value.sizeDelta.x * 0.5f), (targetPosOnScreen.y * uiCanvas.value.sizeDelta.y) - (uiCanvas.value.sizeDelta.y * 0.5f));
			pointerRect.anchoredPosition = new Vector2(uiLocalPos.x + offsets.x, uiLocalPos.y + offsets.y);

			pointer.value.gameObject.SetActive(true);
			pointer.value.transform.DOPunchPosition(new Vector3(0f,70f,0f), 1f, 1, 0f, false).SetLoops(-1, LoopType.Incremental);

			EndAction();
		}
	}
}
