/*
 * Holds a single code string. Fire passes the event to On's subscribers, if any.
 */
namespace drataVio.core.serverEvent
{
	public class PartnerPixelEvent : IServerEvent
	{
		//INPUT:
		//<partnerPixel code="GALRETO_2016_001_AA"/>
		public string code;

		public delegate void OnPartnerPixelEventDelegate(PartnerPixelEvent e);
		public static event OnPartnerPixelEventDelegate On;

		public void Fire() {
			if(On != null) On(this);
		}
	}
}
