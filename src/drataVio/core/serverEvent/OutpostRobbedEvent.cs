/*
 * Holds the ware type and amount of an outpost robbery. Fire passes it to On's subscribers, if
 * any.
 */
namespace drataVio.core.serverEvent
{
	public class OutpostRobbedEvent : IServerEvent
	{
		//INPUT:
		//<outpostRobbed wareType="water" amount="1000" />
		public string wareType;
		public int amount;

		public delegate void OnOutpostRobbedEventDelegate(OutpostRobbedEvent e);
		public static event OnOutpostRobbedEventDelegate On;

		public void Fire() {
			if(On != null) On(this);
		}
	}
}
