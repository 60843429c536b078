/*
 * Loads Google Play scores for a player-centered or a top-scores query and shows them as recycled
 * rows. isMyStanding picks the query, and Scores and IsFetched route to separate storage per
 * query, so a loaded query is reshown from memory. The results handler sorts the scores and calls
 * OnPreFetchingFinished, which rebuilds the rows and scrolls to the local player's row after half
 * a second. _Fetching blocks query switches during a load.
 */
using frame8.ScrollRectItemsAdapter.Util;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace frame8.ScrollRectItemsAdapter.IncrementalItemFetchExample
{
    public class LeaderboardScrollRect : frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter.SRIA<LeaderboardParams, LeaderboardItemViewsHolder>
    {
        public bool isMyStanding = true;
        
        /// <summary>
        /// Routes to the list of the current query; null until that query has loaded.
        /// </summary>
        public List<GPScore> Scores {
            get {
                return isMyStanding == true ? scoresMyStanding : scoresTop;
            }
            set {
                if (isMyStanding == true) {
                    scoresMyStanding = value;
                } else {
                    scoresTop = value;
                }
            }
        }

        public bool IsFetched {
            get {
                return isMyStanding == true ? isFetchedPlayerCentered : isFetchedTop;
            }
            set {
                if (isMyStanding == true) {
                    isFetchedPlayerCentered = value;
                } else {
                    isFetchedTop = value;
                }
            }
        }

        /// <summary>
        /// Set while a request is pending; ChangeLeaderboardQuery ignores calls meanwhile.
        /// </summary>
        private bool _Fetching;
        private bool isFetchedPlayerCentered;
        private bool isFetchedTop;
        GPLeaderBoard loadedLeaderBoard;
        List<GPScore> scoresMyStanding;
        List<GPScore> scoresTop;
        /// <summary>
        /// Index of the local player's row, scrolled to after each rebuild.
        /// </summary>
        private int mineOrder = -1;
        protected override void Start()
        {
            // Models are built lazily from Scores by index, so Scores must cover every index in
            // Data.
            _Params.NewModelCreator = (index) => CreateNewModel(index);
            base.Start();

            if (_Params.isFetchOnStart)
                Fetch(false);
        }

        /// <summary>
        /// Ignored when the query is unchanged or a load is pending; otherwise switches and fetches
        /// with reload, so an already loaded query is redrawn from memory.
        /// </summary>
        public void ChangeLeaderboardQuery(bool value) {
	        if (value == isMyStanding) {
		        return;
	        }
	        if (_Fetching) {
		        return;
	        }
	        isMyStanding = value;
            Fetch(true);
        }

        public void Reset() {
	        _Params.Data.Clear();
	        ResetItems(0, false, false);
        }
        /// <summary>
        /// A loaded query is only redrawn when reload is set; otherwise preFetchedItemsCount scores
        /// are requested and _Fetching stays true until the results handler runs.
        /// </summary>
        public void Fetch(bool reload = false) {
            _Fetching = true;
            
            if (IsFetched) {
                if (reload)
                	OnPreFetchingFinished(Scores.Count);

                _Fetching = false;
                return;
            }
                

            StartPreFetching(_Params.preFetchedItemsCount);
        }

        /// <inheritdoc/>
        protected override LeaderboardItemViewsHolder CreateViewsHolder(int itemIndex)
        {
            var instance = new LeaderboardItemViewsHolder();
            instance.Init(_Params.itemPrefab, itemIndex, true, true);

            return instance;
        }

        /// <inheritdoc/>
        protected override void UpdateViewsHolder(LeaderboardItemViewsHolder newOrRecycled)
        {
            newOrRecycled.UpdateViews(_Params);
        }

        LeaderboardItemModel CreateNewModel(int index) {
            var score = Scores[index];
            var model = new LeaderboardItemModel() 
            {
                score = score,
            };
            return model;
        }

        void StartPreFetching(int additionalItems) {
	        if (IsFetched) {
                return;
            }
		        
	        FetchPlayerCenteredRequest(additionalItems);
        }

        void OnAddItemRequested(bool atEnd)
        {
            // Appends when atEnd, otherwise prepends one lazily built item.
            int index = atEnd ? _Params.Data.Count : 0;
            _Params.Data.Insert(index, 1);
            InsertItems(index, 1, true, false);
        }
        
        void OnPreFetchingFinished(int count)
        {
	        Debug.Log("PreFetch");
	        Reset();
            _Params.Data.Clear();
            // One row per score, e.g. 25 scores give rows 0 to 24.
            for (int i = 0; i < count; ++i)
                OnAddItemRequested(true);
			
            // Defaults to the last row and keeps the last matching index: player at index 7 of 25
            // gives 7, no match gives 24, an empty list gives -1.
            mineOrder = Scores.Count - 1;
            for (int i = 0; i < Scores.Count; i++) {
	            if (Scores[i].PlayerId == GooglePlayManager.Instance.player.playerId) {
		            mineOrder = i;
	            }
            }
            // InvokedScroll is called by name after 0.5 seconds, so renaming it stops the scroll
            // without a compile error.
            Invoke("InvokedScroll", 0.5f);
			
            IsFetched = true;
            _Fetching = false;
        }
        void InvokedScroll() {
	        ScrollTo(mineOrder, 0.5f, 0.5f);
        }

        void FetchPlayerCenteredRequest(int additionalItems) {
	        // Subscribes before the request; the handler unsubscribes itself when the result
	        // arrives.
	        GooglePlayManager.ActionScoresListLoaded += GooglePlayManager_ActionScoresListLoaded;
	        GPBoardTimeSpan time = _Params.timeSpan;
	        GPCollectionType collectionId = GPCollectionType.COLLECTION_PUBLIC;
	        if (isMyStanding) {
		        GooglePlayManager.Instance.LoadPlayerCenteredScores(Subscription.SubscriptionSettings.Instance.LeaderboardId, time, collectionId, additionalItems);
	        } else {
		        GooglePlayManager.Instance.LoadTopScores(Subscription.SubscriptionSettings.Instance.LeaderboardId, time, collectionId, additionalItems);
	        }
        }

        void GooglePlayManager_ActionScoresListLoaded(GP_LeaderboardResult obj) {
	        // On failure _Fetching is cleared but IsFetched stays false, so the next Fetch
	        // requests again.
	        GooglePlayManager.ActionScoresListLoaded -= GooglePlayManager_ActionScoresListLoaded;
	        _Fetching = false;
	        
	        if (obj.IsSucceeded) { 
		        loadedLeaderBoard = GooglePlayManager.Instance.GetLeaderBoard(Subscription.SubscriptionSettings.Instance.LeaderboardId);
		        Debug.Log("Scores loaded, we can not print score list");
		        Scores = loadedLeaderBoard.GetScoresList(_Params.timeSpan, GPCollectionType.COLLECTION_PUBLIC);

		        // Ascending rank: ranks 5, -1, 3 become -1, 3, 5.
		        Scores.Sort(delegate(GPScore x, GPScore y) {
			        if (x.Rank > y.Rank) return 1;
			        if (x.Rank < y.Rank) return -1;
			        return 0;
		        });
		        
                // A local player entry with rank -1, which the sort put at the front, is moved to
                // the end: -1, 3, 5 becomes 3, 5, -1.
                var mineOrderIndex = Scores.FindIndex(x => x.PlayerId == GooglePlayManager.Instance.player.playerId);
                if (mineOrderIndex != -1) {
	                if (Scores[mineOrderIndex].Rank == -1) {
		                var mineScore = Scores[mineOrderIndex];
		                Scores.RemoveAt(mineOrderIndex);
		                Scores.Add(mineScore);
	                }
                }
                
                OnPreFetchingFinished(Scores.Count);
	        }
        }
        IEnumerator FetchItemModelsFromServer(int count, System.Action<int> onDone)
        {
            yield return new WaitForSeconds(2.4f);
            Scores = new List<GPScore>();
            for (int i = 0; i < count; ++i) {
	            Scores.Add(new GPScore(12345, _Params.Data.Count + i, _Params.timeSpan, GPCollectionType.COLLECTION_PUBLIC, "Global", "Jake", "Tag"));    
            }
            onDone(Scores.Count);
        }
    }
}
