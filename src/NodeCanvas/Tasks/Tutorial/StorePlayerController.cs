/*
 * Finds the object tagged Player and stores its PlayerController for TogglePlayerController to
 * enable or disable; if no player exists the parameter keeps its value.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Probinsyano2;


namespace NodeCanvas.Tasks.Tutorial
{
	[Category("AP2/Tutorial")]
	public class StorePlayerController : ActionTask 
	{
		public BBParameter<PlayerController> playerController;

		protected override void OnExecute()
		{
			GameObject item = GameObject.FindWithTag("Player");
			if (item != null) {
				playerController.value = item.GetComponent<PlayerController>();
			}

			EndAction();

		}
	}
}
