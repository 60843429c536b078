/*
 * Hides the status bar when no item is assigned; otherwise, if the item's actor has a class, fills
 * the bar with value out of max.
 */
using UnityEngine;
using plyGame;
using Gacha;

namespace Probinsyano2
{
	public class ArmoryBarHandler : MonoBehaviour 
	{
		public ActorItem actorItem;
		public UltimateStatusBar thisStatusBar;

		public void UpdateBar(int value, int max)
		{
			if (actorItem == null) {
				thisStatusBar.gameObject.SetActive(false);
			} else if (actorItem != null && actorItem.actor.actorClass != null) {
				ActorAttribute xp = actorItem.actor.actorClass.XP;
				thisStatusBar.UpdateStatus((float)value, (float)max);
			}
		}
	}
}
