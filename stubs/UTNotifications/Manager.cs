// Stand-in for UTNotifications (push and local notifications): calls are accepted, no registration id and no notification ever arrive.
using System;

namespace UTNotifications
{
    public sealed class Manager
    {
        public static Manager Instance { get; } = new Manager();

        public event Action<string, string> OnSendRegistrationId;

        public event Action<ReceivedNotification> OnNotificationClicked;

        public bool Initialize(bool willHandleReceivedNotifications, int startId = 0, bool incrementalId = false)
        {
            return true;
        }
    }
}
