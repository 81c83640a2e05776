/*
 * Builds the "getThread" GET request for one thread ID, tied to an action button; the result is
 * the thread's posts.
 */
using drataVio.models.messaging;

namespace drataVio.core.actions
{
    public sealed class GetThread : AbstractUserAction<GetThread.Result>
    {
        public GetThread(ActionButton button, int threadID) : base("getThread", button, HttpMethod.Get)
        {
            AddField("threadID", threadID);
        }

        public sealed class Result : AResult
        {
            public Post[] thread;
        }
    }
}
