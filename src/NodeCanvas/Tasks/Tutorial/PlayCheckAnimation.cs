/*
 * Fires the "check" trigger on the bound Animator, as stored by StoreCheck, and ends immediately.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Tutorial
{
	[Category("AP2/Tutorial")]
	public class PlayCheckAnimation : ActionTask 
	{
		public BBParameter<Animator> check;

		protected override void OnExecute()
		{
			check.value.SetTrigger("check");
			EndAction();
		}
	}
}
