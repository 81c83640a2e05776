/*
 * Holds an xmasStars count. Fire passes the event to On's subscribers, doing nothing when none
 * exist.
 */
namespace drataVio.core.serverEvent
{
	public class XmasTokenEvent : IServerEvent
	{
		//INPUT:
		//<xmastoken clazz="xmas" type="XMAS_TOKEN" num="100"/>
		public int xmasStars;

		public delegate void OnXmasStarEventDelegate(XmasTokenEvent e);
		public static event OnXmasStarEventDelegate On;

		public void Fire()
		{
			if (On != null) On(this);
		}
	}
}
