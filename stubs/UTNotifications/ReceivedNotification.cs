// Stand-in for UTNotifications (push and local notifications): calls are accepted, no registration id and no notification ever arrive.
using System.Collections.Generic;

namespace UTNotifications
{
    public sealed class ReceivedNotification
    {
        public readonly IDictionary<string, string> userData = new Dictionary<string, string>();
    }
}
