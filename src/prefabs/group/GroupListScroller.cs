/*
 * Pages group search results into the infinite scroller. SetData installs the first chunk and
 * remembers the search term. OnEod then requests the next chunk at an offset equal to the number
 * of rows already loaded.
 */
using UnityEngine;
using drataVio.core.actions;

namespace prefabs.group
{
	public class GroupListScroller : InfiniteScroller<SearchGroup.GroupScoreProfile>
	{
        private string _searchTerm;
        private bool _requestRunning;
        /// <summary>
        /// True when a reply held fewer rows than its chunk size, e.g. 7 rows with a chunk size of
        /// 20, which means no further page exists.
        /// </summary>
        private bool _eod;

		public void SetData(SearchGroup.GroupScoreProfile[] profiles, int chunkSize, string searchTerm)
		{
            _searchTerm = searchTerm;
			HandleNewData(profiles.Length, chunkSize);
			SetDataAndReset(profiles);
		}

        private void HandleNewData(int dataLength, int chunkSize)
        {
            _eod = dataLength < chunkSize;
            _requestRunning = false;
        }

        protected override void OnEod()
        {
            // Blocks a second request while one is in flight, and blocks any request after the
            // last page.
            if (_eod || _requestRunning) return;

            _requestRunning = true;

            new SearchGroup(new ActionButton(), _searchTerm, data.Length).Run(result =>
            {
                HandleNewData(result.groups.Length, result.chunkSize);

                if (result.groups.Length > 0)
                {
                    AddData(result.groups);
                }

                _requestRunning = false;
            }, a =>
            {
                // On failure only the in-flight flag is reset, so the next end-of-data event
                // retries the same offset.
                _requestRunning = false;
            });
        }
	}
}
