/*
 * Looks up the object tagged TutorialCheck and stores its Animator in check for
 * PlayCheckAnimation; if none is found the variable keeps its value.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Tutorial
{
	[Category("AP2/Tutorial")]
	public class StoreCheck : ActionTask 
	{
		public BBParameter<Animator> check;

		protected override void OnExecute()
		{
			GameObject item = GameObject.FindWithTag("TutorialCheck");
			if (item != null) {
				check.value = item.GetComponent<Animator>();
			}

			EndAction();
		}
	}
}
