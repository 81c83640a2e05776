/*
 * Server event reporting a position, coins and score for a happening type; Fire notifies the
 * static On handlers if any exist.
 */
using drataVio.models;

namespace drataVio.core.serverEvent
{
	public class HappeningWinEvent : IServerEvent
	{
		public string type;
		public int pos;
		public int coins;
		public int score;

		public void Fire()
		{
			if (On != null)
				On(this);
		}

		public delegate void OnHappeningWinEventDelegate(HappeningWinEvent e);

		public static event OnHappeningWinEventDelegate On;
	}
}
