/*
 * Holds a robbery's ware type and end time. Fire passes it to On's subscribers, if any are
 * attached.
 */
using System;

namespace drataVio.core.serverEvent
{
	public class OutpostRobberyEvent : IServerEvent
	{
		//INPUT:
		//<robbery wareType="water" dtEnd="2018-04-16 20:32:49" />
		public string wareType;
		public DateTime dtEnd;

		public delegate void OnOutpostRobberyEventDelegate(OutpostRobberyEvent e);
		public static event OnOutpostRobberyEventDelegate On;

		public void Fire() {
			if(On != null) On(this);
		}
	}
}
