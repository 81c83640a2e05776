/*
 * Holds a blocked attack's ware type. Fire passes the event to On's subscribers, if any.
 */
namespace drataVio.core.serverEvent
{
	public class TransportBlockEvent : IServerEvent
	{
		//INPUT:
		//<blockAttack wareType="water"/>
		public string wareType;

		public delegate void OnTransportBlockEventDelegate(TransportBlockEvent e);
		public static event OnTransportBlockEventDelegate On;

		public void Fire() {
			if(On != null) On(this);
		}
	}
}
