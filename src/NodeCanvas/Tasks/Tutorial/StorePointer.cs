/*
 * Stores the UI canvas rect and the first-child Image of the object tagged TutorialPointer, each
 * only when its tag is found, for ShowPointer to place and HidePointer to hide.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine.UI;

namespace NodeCanvas.Tasks.Tutorial
{
	[Category("AP2/Tutorial")]
	public class StorePointer : ActionTask 
	{
		public BBParameter<RectTransform> uiCanvasRect;
		public BBParameter<Image> pointerImg;

		protected override void OnExecute()
		{
			// Get UI Canvas
			GameObject uiCanvas = GameObject.FindWithTag("UICanvas");

			// Get tutorial pointer GameObject
			GameObject tutorialPointer = GameObject.FindWithTag("TutorialPointer");

			if (uiCanvas != null) {
				uiCanvasRect.value = uiCanvas.GetComponent<RectTransform>();
			}

			if (tutorialPointer != null) {
				pointerImg.value = tutorialPointer.transform.GetChild(0).GetComponent<Image>();
			}

			EndAction();
		}
	}
}
