/*
 * Holds the current and previous paidCent values. Fire passes them to On's subscribers, if any.
 */
namespace drataVio.core.serverEvent
{
	public class PaidCentEvent : IServerEvent
	{
		//INPUT:
		//<paid_cent paidCent="1000" previousPaidCent="0"/>
		public int paidCent;
		public int previousPaidCent;

		public delegate void OnPaidCentEventDelegate(PaidCentEvent e);
		public static event OnPaidCentEventDelegate On;

		public void Fire() {
			if(On != null) On(this);
		}
	}
}
