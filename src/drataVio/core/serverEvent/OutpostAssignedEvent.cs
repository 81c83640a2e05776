/*
 * Holds the assigned outpost's ID and ware type. Fire passes it to On's subscribers, if any.
 */
namespace drataVio.core.serverEvent
{
	public class OutpostAssignedEvent : IServerEvent
	{
		//INPUT:
		//<outpostComplete wareType="water" validTill="2019-05-29 13:06:46" outpostID="1" />
		public string wareType;
		public int outpostID;

		public delegate void OnOutpostAssignedDelegate(OutpostAssignedEvent e);
		public static event OnOutpostAssignedDelegate On;

		public void Fire() {
			if(On != null) On(this);
		}
	}
}
