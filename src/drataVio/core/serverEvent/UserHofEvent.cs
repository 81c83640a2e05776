/*
 * Holds a place, coins and a message ID. Fire passes the event to On's subscribers, if any.
 */
namespace drataVio.core.serverEvent
{
	public class UserHofEvent : IServerEvent
	{
		//INPUT:
		//<userHof place="3" coins="250000"/>
		public int place;
		public int coins;
		public string messageID;

		public delegate void OnUserHofEventDelegate(UserHofEvent e);
		public static event OnUserHofEventDelegate On;

		public void Fire() {
			if(On != null) On(this);
		}
	}
}
