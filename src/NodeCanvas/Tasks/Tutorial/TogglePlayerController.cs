/*
 * Sets the stored PlayerController's enabled flag to the configured value, which stops or resumes
 * that component's Unity update callbacks, then ends.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Probinsyano2;

namespace NodeCanvas.Tasks.Tutorial
{
	[Category("AP2/Tutorial")]
	public class TogglePlayerController : ActionTask 
	{
		[RequiredField]
		public BBParameter<PlayerController> playerController;

		[RequiredField]
		public bool enable;

		protected override void OnExecute()
		{
			playerController.value.enabled = enable;

			EndAction();
		}
	}
}
