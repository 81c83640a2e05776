/*
 * Builds the "getThreads" GET request, optionally including ignored threads and starting at an
 * offset, with a result holding threads and a chunk size.
 */
using drataVio.models.messaging;

namespace drataVio.core.actions
{
    public sealed class GetThreads : AbstractAction<GetThreads.Result>
    {
        public GetThreads(bool showIgnored, int offset = 0) : base("getThreads", HttpMethod.Get)
        {
            AddField("showIgnored", showIgnored);
            AddField("offset", offset);
        }

        public sealed class Result : AResult
        {
            public Thread[] threads;
            public int chunkSize;
        }
    }
}
