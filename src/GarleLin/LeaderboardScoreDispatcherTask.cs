/*
 * Sums the CurrentScore and BonusFinalScore world variables, broadcasts the total as a
 * LEADERBOARD_SCORE_SUBMIT message for LeaderboardScoreListenAction to receive, then succeeds.
 */
using UnityEngine;
using DarkTonic.CoreGameKit;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using com.ootii.Messages;
using SA.Common.Pattern;

namespace GarleLin {
	[Category("GarleLin")]
	public class LeaderboardScoreDispatcherTask : ActionTask {
		protected override void OnExecute() {
			int score = WorldVariableTracker.GetWorldVariable("CurrentScore").CurrentIntValue 
			            + WorldVariableTracker.GetWorldVariable("BonusFinalScore").CurrentIntValue;
			MessageDispatcher.SendMessage(this, "LEADERBOARD_SCORE_SUBMIT", score, 0);
			EndAction(true);
		}
	}
}
