/*
 * Sends "markThreadRead" for one thread ID; the reply has no data.
 */
namespace drataVio.core.actions
{
    public sealed class MarkThreadRead : AbstractAction<DefaultResult>
    {
        public MarkThreadRead(int threadID) : base("markThreadRead")
        {
            AddField("threadID", threadID);
        }
    }
}
