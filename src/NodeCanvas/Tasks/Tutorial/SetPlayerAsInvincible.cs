/*
 * Finds the object tagged Player and makes its Killable invincible; with no such object it skips
 * that step, and either way the action ends at once.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using DarkTonic.CoreGameKit;

namespace NodeCanvas.Tasks.Tutorial
{
	[Category("AP2/Tutorial")]
	public class SetPlayerAsInvincible : ActionTask 
	{
		protected override void OnExecute()
		{
			// Get player
			GameObject item = GameObject.FindWithTag("Player");

			if (item != null) {
				// Get killable component
				Killable killable = item.GetComponent<Killable>();

				// Set isInvincible to true
				killable.isInvincible = true;
			}

			EndAction();
		}
	}
}
