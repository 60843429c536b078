/*
 * Reads an integer world variable named by worldVariableScoreName and submits it to the
 * leaderboard set in the subscription settings, ending the task at once or, with waitForResult,
 * after the score-submitted callback.
 */
using UnityEngine;
using DarkTonic.CoreGameKit;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using SA.Common.Pattern;

namespace GarleLin {
[Category("GarleLin")]
public class GooglePlaySubmitScoreTask : ActionTask
{
    public BBParameter<string> worldVariableScoreName;
    public BBParameter<string> scoreSubmittedEvent;
    public BBParameter<bool> waitForResult = false;

    protected override void OnExecute() {

	    // With the WOOT APK type nothing is submitted and the task succeeds.
	    if (Subscription.SubscriptionSettings.Instance.APK == Subscription.SubscriptionAPKType.WOOT) {
		    EndAction(true);
		    return;
	    }
	    int newScore = WorldVariableTracker.GetWorldVariable(worldVariableScoreName.value).CurrentIntValue;
	    Singleton<GooglePlayManager>.Instance.SubmitScoreById(Subscription.SubscriptionSettings.Instance.LeaderboardId, newScore, string.Empty);
	    if (waitForResult.value == true) {
		    GooglePlayManager.ActionScoreSubmited += OnScoreSubmited;
	    } else {
		    EndAction(true);
	    }
    }

    /// <summary>
    /// Unsubscribes itself and succeeds whatever the result.
    /// </summary>
    private void OnScoreSubmited(GP_LeaderboardResult result) {
	    GooglePlayManager.ActionScoreSubmited -= OnScoreSubmited;
	    EndAction(true);
    }

}
}
