/*
 * Holds a razzia attack's ware type and amount. Fire passes it to On's subscribers, if any.
 */
namespace drataVio.core.serverEvent
{
	public class TransportRazziaEvent : IServerEvent
	{
		//INPUT:
		//<razziaAttack wareType="water" amount="75000"/>
		public string wareType;
		public int amount;

		public delegate void OnTransportRazziaEventDelegate(TransportRazziaEvent e);
		public static event OnTransportRazziaEventDelegate On;

		public void Fire() {
			if(On != null) On(this);
		}
	}
}
