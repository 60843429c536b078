using frame8.ScrollRectItemsAdapter.Util;
using System;

namespace frame8.ScrollRectItemsAdapter.IncrementalItemFetchExample
{
	/// <summary>
	/// User-defined item model. Fill this with whatever fields you need to map your data with your UI.
	/// </summary>
	[Serializable]
	public class LeaderboardItemModel
	{
		public GPScore score;
	}

	/// <summary>
	/// Normally, you would also have a <see cref="SimpleDataHelper{T}"/> here, to help manipulating the data list. 
	/// </summary>
	[Serializable]
	public class LeaderboardParams : BaseParamsWithPrefabAndLazyData<LeaderboardItemModel>
	{
		/// <summary>
		/// how many items to pre-fetch when the adapter first starts. If less items are instantiated, then nothing will happen when you'll scroll (because all items will be already there).
		/// Choosing a too high value will take longer than the user would wait for your game to startup (the visible items instantiation will also be delayed)
		/// </summary>
		public int preFetchedItemsCount;
		public int totalCapacity;
		/// <summary>
		/// When set, Start fetches the current query once, without reload.
		/// </summary>
		public bool isFetchOnStart;
		/// <summary>
		/// Used both to request scores and to read them back from the loaded leaderboard.
		/// </summary>
		public GPBoardTimeSpan timeSpan;
	}
}
