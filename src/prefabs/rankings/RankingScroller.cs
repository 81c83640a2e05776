/*
 * Infinite list that pages in further ranking entries. When the end of the list is reached, OnEod
 * requests the next chunk from offset data.Length, using the action that matches the ranking. _eod
 * stops paging after a short chunk, and _requestRunning allows only one request at a time. If
 * SetData replaces the list while a request is in flight, that response is discarded when it
 * arrives. The request flag stays set until then, so no second request overlaps.
 */
using drataVio.core.actions;
using static drataVio.core.actions.GetRanking;
using drataVio.models.types;

namespace prefabs.rankings
{
    public class RankingScroller : InfiniteScroller<IRankProfile>
    {
        private Ranking _ranking;
        private int _yearMonthIndex;
        private bool _eod;
        private bool _requestRunning;
        private bool _discardPending;

        public void SetData(Ranking ranking, int yearMonthIndex, IRankProfile[] profiles, int chunkSize)
        {
            _ranking = ranking;
            _yearMonthIndex = yearMonthIndex;
            // HandleNewData clears the running flag, so it is saved first and restored here.
            bool running = _requestRunning;
            HandleNewData(profiles.Length, chunkSize);
            _requestRunning = running;
            // Marks the in-flight response, if any, as belonging to the old list.
            _discardPending = running;
            SetDataAndReset(profiles);
        }

        public Ranking ranking
        {
            get { return _ranking; }
        }

        private void HandleNewData(int dataLength, int chunkSize)
        {
            // For example, 30 entries with a chunkSize of 50 means no more pages. Exactly 50
            // allows another request, which may come back empty.
            _eod = dataLength < chunkSize;
            _requestRunning = false;
        }

        protected override void OnEod()
        {
            if (_eod || _requestRunning) return;
            _requestRunning = true;

            // The happening ranking has no month index. Hall-of-fame rankings pass the selected
            // month, and all others use the plain request.
            if (_ranking == Ranking.Happening)
            {
                new GetRankingHappening(data.Length).Run(OnFetchSuccess, OnFetchError);
            }
            else
            {
                if (_ranking.isHof)
                {
                    new GetRankingHof(_ranking, data.Length, _yearMonthIndex).Run(OnFetchSuccess, OnFetchError);
                }
                else
                {
                    new GetRanking(_ranking, data.Length).Run(OnFetchSuccess, OnFetchError);
                }
            }
        }

        /// <summary>
        /// A discarded response only clears the flags. Otherwise the end-of-data state is updated
        /// and any non-empty chunk is appended.
        /// </summary>
        void OnFetchSuccess<T>(T result) where T : Result { if (_discardPending) { _discardPending = false; _requestRunning = false; return; } HandleNewData(result.ranking.Length, result.chunkSize); if (result.ranking.Length > 0) AddData(result.ranking); }
        /// <summary>
        /// On failure the flags are cleared, so the next end-of-list event can retry.
        /// </summary>
        void OnFetchError<T>(T result) where T : Result { _discardPending = false; _requestRunning = false; }
    }
}
