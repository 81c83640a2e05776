/*
 * Holds a patrol attack's ware type and amount. Fire passes it to On's subscribers, if any.
 */
namespace drataVio.core.serverEvent
{
	public class TransportPatrolEvent : IServerEvent
	{
		//INPUT:
		//<patrolAttack wareType="sand" amount="500"/>
		public string wareType;
		public int amount;

		public delegate void OnTransportPatrolEventDelegate(TransportPatrolEvent e);
		public static event OnTransportPatrolEventDelegate On;

		public void Fire() {
			if(On != null) On(this);
		}
	}
}
