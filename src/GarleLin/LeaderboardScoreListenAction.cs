/*
 * Waits in a PlayMaker state for a LEADERBOARD_SCORE_SUBMIT message, copies its payload into score
 * and finishes; the listener exists only while the state is active.
 */
using UnityEngine;
using DarkTonic.CoreGameKit;
using HutongGames.PlayMaker;
using SA.Common.Pattern;
using com.ootii.Messages;
namespace GarleLin {
	[ActionCategory("Leaderboard")]
	public class LeaderboardScoreListenAction : FsmStateAction {
		public FsmInt score;
		public override void OnEnter() {
			MessageDispatcher.AddListener("LEADERBOARD_SCORE_SUBMIT", OnLeaderboardScoreSubmit);
		}
		private void OnLeaderboardScoreSubmit(IMessage message) {
			// The payload must be a boxed int.
			int scoreValue = (int)message.Data;
			score.Value = scoreValue;
			Finish();
		}

		public override void OnExit() {
			MessageDispatcher.RemoveListener("LEADERBOARD_SCORE_SUBMIT", OnLeaderboardScoreSubmit);
		}
		
	}
}
