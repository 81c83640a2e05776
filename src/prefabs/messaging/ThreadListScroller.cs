/*
 * Pages in further threads as the user scrolls to the end. SetData resets the list with the first
 * page, and OnEod requests the next page, starting at the count already loaded. Two flags stop
 * repeated requests: one while a request is pending, one once the server returns a short page.
 */
using JetBrains.Annotations;
using drataVio.core.actions;
using drataVio.models.messaging;

namespace prefabs.messaging
{
    public class ThreadListScroller : InfiniteScroller<Thread>
    {
        private bool _showIgnored;
        private bool _eod;
        private bool _requestRunning;

        public void SetData(Thread[] threads, int chunkSize, bool showIgnored)
        {
            _showIgnored = showIgnored;
            HandleNewData(threads.Length, chunkSize);
            SetDataAndReset(threads);
        }

        [UsedImplicitly]
        private void HandleNewData(int dataLength, int chunkSize)
        {
            // A short page marks the end: with chunk size 20, 13 threads sets _eod; exactly 20
            // leaves it false and allows one more request.
            _eod = dataLength < chunkSize;
            _requestRunning = false;
        }

        protected override void OnEod()
        {
            if (_eod || _requestRunning)
            {
                return;
            }

            _requestRunning = true;

            new GetThreads(_showIgnored, data.Length)
                .Run(
                    result =>
                    {
                        HandleNewData(result.threads.Length, result.chunkSize);

                        if (result.threads.Length > 0)
                        {
                            AddData(result.threads);
                        }
                    }, a => _requestRunning = false);
        }
    }
}
