/*
 * Server event carrying a place, a coin amount and a message ID; Fire notifies the static On
 * handlers.
 */
namespace drataVio.core.serverEvent
{
	public class GroupHofEvent : IServerEvent
	{
		public int place;
		public int coins;
		public string messageID;
		
		public void Fire()
		{
			if (On != null)
				On(this);
		}

		public delegate void OnGroupHofEventDelegate(GroupHofEvent e);

		public static event OnGroupHofEventDelegate On;
	}
}
