/*
 * Payload-free server event; its only behavior is Fire, which calls the static On handlers if any
 * exist.
 */
using drataVio.models;

namespace drataVio.core.serverEvent
{
	public class GroupWarAssignmentFailedEvent : IServerEvent
	{
		public void Fire()
		{
			if (On != null)
				On(this);
		}

		public delegate void OnGroupWarAssignmentFailedEventDelegate(GroupWarAssignmentFailedEvent e);

		public static event OnGroupWarAssignmentFailedEventDelegate On;
	}
}
