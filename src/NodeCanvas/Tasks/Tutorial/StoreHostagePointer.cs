/*
 * Caches the UI canvas rect and the hostage pointer image into blackboard parameters, checking
 * each tag on its own so a missing one leaves only its value unchanged.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine.UI;

namespace NodeCanvas.Tasks.Tutorial
{
	[Category("AP2/Tutorial")]
	public class StoreHostagePointer : ActionTask 
	{
		public BBParameter<RectTransform> uiCanvasRect;
		public BBParameter<Image> pointerImg;

		protected override void OnExecute()
		{
			// Get UI Canvas
			GameObject uiCanvas = GameObject.FindWithTag("UICanvas");

			// Get hostage pointer GameObject
			GameObject tutorialHostagePointer = GameObject.FindWithTag("TutorialHostagePointer");

			if (uiCanvas != null) {
				uiCanvasRect.value = uiCanvas.GetComponent<RectTransform>();
			}

			if (tutorialHostagePointer != null) {
				// The Image is read from the first child, so the tagged object needs at least one
				// child.
				pointerImg.value = tutorialHostagePointer.transform.GetChild(0).GetComponent<Image>();
			}

			EndAction();
		}
	}
}
