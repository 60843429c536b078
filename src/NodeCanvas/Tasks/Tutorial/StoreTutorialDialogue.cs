/*
 * Finds the object tagged TutorialDialogue and stores its DialogueDisplayHandler in the blackboard
 * parameter; when the tag is missing the previous value stays and the action still ends.
 */
using NodeCanvas.Framework;
using UnityEngine;
using ParadoxNotion.Design;
using Probinsyano2;

namespace NodeCanvas.Tasks.Tutorial
{

	[Category("AP2/Tutorial")]
	public class StoreTutorialDialogue : ActionTask
	{
		public BBParameter<DialogueDisplayHandler> dialogueDisplayHandler;

		protected override void OnExecute()
		{
			GameObject item = GameObject.FindWithTag("TutorialDialogue");
			if (item != null) {
				dialogueDisplayHandler.value = item.GetComponent<DialogueDisplayHandler>();
			}

			EndAction();
		}
	}
}
