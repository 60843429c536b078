/*
 * On entering the state, logs the score variable, submits it to the configured leaderboard and
 * finishes without waiting for the result.
 */
using UnityEngine;
using DarkTonic.CoreGameKit;
using HutongGames.PlayMaker;
using SA.Common.Pattern;
namespace GarleLin {
	[ActionCategory("Leaderboard")]
	public class LeaderboardSubmitScoreAction : FsmStateAction {
		public FsmInt score;
		public override void OnEnter() {
			Debug.Log("GooglePlay-SubmitScore: " + score.Value);
			SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.SubmitScoreById(Subscription.SubscriptionSettings.Instance.LeaderboardId, score.Value, string.Empty);
			Finish();
		}
		
	}
}
