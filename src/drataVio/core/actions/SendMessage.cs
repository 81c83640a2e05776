/*
 * Builds the "sendMessage" action. The one-recipient constructor wraps the recipient in a list and
 * hands it to the list constructor, so both build the same fields.
 */
using System.Collections.Generic;
using System.Linq;
using drataVio.models.profiles;
using Newtonsoft.Json;

namespace drataVio.core.actions
{
    public sealed class SendMessage : AbstractUserAction<DefaultResult>
    {
        public SendMessage(ActionButton button, IUserProfile recipient, string message)
            : this(button, new List<IUserProfile> {recipient}, message)
        {
        }

        public SendMessage(ActionButton button, List<IUserProfile> recipients, string message) : base("sendMessage", button)
        {
            // Only each recipient's userID is sent, all of them together as one JSON array string.
            AddField("recipients", JsonConvert.SerializeObject(recipients.Select(r => r.userID)));
            AddField("message", message);
        }
    }
}
