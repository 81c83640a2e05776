/*
 * Server event carrying a GetGroupWarInfo.GroupWarInfo; Fire passes it to the static On handlers
 * and does nothing without subscribers.
 */
using drataVio.core.actions;
using drataVio.models;

namespace drataVio.core.serverEvent
{
	public class GroupWarEndEvent : IServerEvent
	{
		public GetGroupWarInfo.GroupWarInfo groupWar;

		public void Fire()
		{
			if (On != null)
				On(this);
		}

		public delegate void OnGroupWarEndEventDelegate(GroupWarEndEvent e);

		public static event OnGroupWarEndEventDelegate On;
	}
}
