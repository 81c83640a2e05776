/*
 * Builds the "sendReply" action from the thread's threadID and the message. Its Result holds the
 * thread's posts as an array.
 */
using drataVio.models.messaging;

namespace drataVio.core.actions
{
    public sealed class SendReply : AbstractUserAction<SendReply.Result>
    {
        public SendReply(ActionButton button, Thread thread, string message) : base("sendReply", button)
        {
            AddField("threadID", thread.threadID);
            AddField("message", message);
        }

        public sealed class Result : AResult
        {
            public Post[] thread;
        }
    }
}
