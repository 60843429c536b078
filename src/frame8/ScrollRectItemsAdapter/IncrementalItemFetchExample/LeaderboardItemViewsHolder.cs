/*
 * Holds one leaderboard row: it finds the LeaderboardItem on its root and repaints it from the
 * model at its item index, highlighted when the score's player id matches the signed-in player.
 */
using frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter;
using UnityEngine;

namespace frame8.ScrollRectItemsAdapter.IncrementalItemFetchExample
{
	public class LeaderboardItemViewsHolder : frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter.BaseItemViewsHolder
	{
		public GarleLin.LeaderboardItem leaderboardItem;
        public override void CollectViews()
        {
            base.CollectViews();
			leaderboardItem = root.GetComponent<GarleLin.LeaderboardItem>();
       }

        public void UpdateViews(LeaderboardParams p)
		{
			var model = p.Data[ItemIndex];
			leaderboardItem.Repaint(model.score, model.score.PlayerId == GooglePlayManager.Instance.player.playerId);
        }
	}
}
