/*
 * Server event describing earned coins with topic, clazz, type and subtype strings; Fire passes it
 * to the static On handlers if any.
 */
using drataVio.models;

namespace drataVio.core.serverEvent
{
	public class FreeCoinEarnEvent : IServerEvent
	{
		public string topic;
		public string clazz;
		public string type;
		public string subtype;
		public int coin;
		
		public void Fire()
		{
			if (On != null)
				On(this);
		}

		public delegate void OnFreeCoinEarnEventDelegate(FreeCoinEarnEvent e);

		public static event OnFreeCoinEarnEventDelegate On;
	}
}
