/*
 * Server event carrying a TownMapStats object of counters, a duration and a reward dictionary;
 * Fire passes the instance to the static On handlers when any exist.
 */
using System.Collections.Generic;
using drataVio.models;

namespace drataVio.core.serverEvent
{
	public class ClearMapEvent : IServerEvent
	{

		public TownMapStats townMapStats;

		public void Fire()
		{
			if (On != null)
				On(this);
		}

		public delegate void OnClearMapEventDelegate(ClearMapEvent e);

		public static event OnClearMapEventDelegate On;

		public sealed class TownMapStats
		{
			public int iteration;
			public int killed;
			public int lost;
			public int ops;
			public int duration;
			public Dictionary<string, int> rewards;
			public int rankPoints;
		}
	}
}
