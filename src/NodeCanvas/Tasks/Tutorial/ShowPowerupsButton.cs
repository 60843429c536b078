/*
 * Slides the object tagged PowerupButtons to the world position of the one tagged
 * PowerupButtonsTarget over half a second; if either is missing nothing moves, and the action ends
 * without waiting.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using DG.Tweening;

namespace NodeCanvas.Tasks.Tutorial
{
	[Category("AP2/Tutorial")]
	public class ShowPowerupsButton : ActionTask 
	{
		protected override void OnExecute ()
		{
			GameObject powerupButtons = GameObject.FindWithTag("PowerupButtons");
			GameObject powerupButtonTarget = GameObject.FindWithTag("PowerupButtonsTarget");

			if (powerupButtons != null && powerupButtonTarget != null) {
				powerupButtons.transform.DOMove(powerupButtonTarget.transform.position, 0.5f, false);
			}

			EndAction();
		}
	}
}
