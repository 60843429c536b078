/*
 * Finds the object tagged TutorialGrenadePointer and stores its own Image, not a child's as the
 * other pointer stores do, in pointerImg; a missing tag leaves the value unchanged.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine.UI;

namespace NodeCanvas.Tasks.Tutorial
{
	[Category("AP2/Tutorial")]
	public class StoreGrenadePointer : ActionTask 
	{
		public BBParameter<Image> pointerImg;

		protected override void OnExecute()
		{
			// Get tutorial grenade pointer GameObject
			GameObject tutorialPointer = GameObject.FindWithTag("TutorialGrenadePointer");

			if (tutorialPointer != null) {
				pointerImg.value = tutorialPointer.GetComponent<Image>();
			}

			EndAction();
		}
	}
}
