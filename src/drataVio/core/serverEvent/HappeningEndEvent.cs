/*
 * Server event naming a happening type, its winner profile and the winner's score; Fire passes it
 * to the static On handlers.
 */
using drataVio.models;
using drataVio.models.profiles;

namespace drataVio.core.serverEvent
{
	public class HappeningEndEvent : IServerEvent
	{
		public string type;
		public IUserProfile winner;
		public int winnerScore;

		public void Fire()
		{
			if (On != null)
				On(this);
		}

		public delegate void OnHappeningEndEventDelegate(HappeningEndEvent e);

		public static event OnHappeningEndEventDelegate On;
	}
}
