/*
 * Server event carrying three separate token counts, one per field; Fire hands the instance to the
 * static On handlers when any are subscribed.
 */
using drataVio.models;

namespace drataVio.core.serverEvent
{
	public class HalloweenTokenEvent : IServerEvent
	{
		public int halloweenBat;
		public int halloweenPumpkin;
		public int halloweenSpider;
		public void Fire()
		{
			if (On != null)
				On(this);
		}

		public delegate void OnHalloweenTokenEventDelegate(HalloweenTokenEvent e);

		public static event OnHalloweenTokenEventDelegate On;
	}
}
