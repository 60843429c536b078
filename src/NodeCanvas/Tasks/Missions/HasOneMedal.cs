/*
 * A NodeCanvas condition that reads the saved "MedalAchieved" integer for the current level and
 * passes at 1 or more, so any bronze, silver or gold tier counts.
 */
using DarkTonic.CoreGameKit;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Missions
{
    [Category("AP2/Player")]
	public class HasOneMedal : ConditionTask {

		protected override bool OnCheck()
		{
			string currentLevelName = MadLevelManager.MadLevel.currentLevelName;
			int playerMedalObtained = MadLevelManager.MadLevelProfile.GetLevelInteger(currentLevelName, "MedalAchieved");

			if (playerMedalObtained >= 1)
				return true;
			else
				return false;
		}
	}
}
