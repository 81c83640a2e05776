/*
 * Builds the "sendChatMessage" action for a button. The channel goes as its enum name, through
 * ToString, next to the message text.
 */
using Chat = drataVio.models.types.Chat;

namespace drataVio.core.actions
{
    public sealed class SendChatMessage : AbstractUserAction<DefaultResult>
    {
        public SendChatMessage(ActionButton button, Chat.Channel channel, string message) : base("sendChatMessage", button)
        {
            AddField("channel", channel.ToString());
            AddField("message", message);
        }
    }
}
