/*
 * Server event carrying a changeType string; Fire passes the instance to the static On handlers
 * when any are subscribed.
 */
using drataVio.models;

namespace drataVio.core.serverEvent
{
	public class GroupRankChangedEvent : IServerEvent
	{
		public string changeType;

		public void Fire()
		{
			if (On != null)
				On(this);
		}

		public delegate void OnGroupRankChangedEventDelegate(GroupRankChangedEvent e);
        
		public static event OnGroupRankChangedEventDelegate On;
	}
}
