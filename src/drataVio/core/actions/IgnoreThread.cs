/*
 * Sends "ignoreThread" for a thread; the flag chooses whether to ignore it or stop ignoring it.
 */
namespace drataVio.core.actions
{
    public sealed class IgnoreThread : AbstractUserAction<DefaultResult>
    {
        public IgnoreThread(ActionButton button, int threadID, bool ignore) : base("ignoreThread", button)
        {
            AddField("threadID", threadID);
            AddField("ignore", ignore);
        }
    }
}
