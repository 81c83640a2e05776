/*
 * Server event carrying a new rank; Fire passes it to the static On handlers when any are
 * subscribed.
 */
namespace drataVio.core.serverEvent
{
	public class ChallengeRankUpEvent : IServerEvent
	{
		public int newRank;
		
		public void Fire()
		{
			if (On != null)
				On(this);
		}

		public delegate void OnChallengeRankUpEventEventDelegate(ChallengeRankUpEvent e);

		public static event OnChallengeRankUpEventEventDelegate On;
	}
}
