/*
 * Sends "reportChatMessage" with the message ID and its chat type, from a button.
 */
using drataVio.models.chat;

namespace drataVio.core.actions
{
    public sealed class ReportChatMessage : AbstractUserAction<DefaultResult>
    {
        public ReportChatMessage(Message message, ActionButton button) : base("reportChatMessage", button)
        {
            AddField("messageID", message.messageID);
            // The chat type goes out by its enum name.
            AddField("channel", message.chatType.ToString());
        }
    }
}
