/*
 * Holds the new rank. Fire passes it to On's subscribers, if any.
 */
namespace drataVio.core.serverEvent
{
	public class RankUpEvent : IServerEvent
	{
		//INPUT:
		//<rankup newRank="2"/>
		public int newRank;

		public delegate void OnRankUpEventEventDelegate(RankUpEvent e);
		public static event OnRankUpEventEventDelegate On;
		public void Fire() {
			if(On != null) On(this);
		}
	}
}
