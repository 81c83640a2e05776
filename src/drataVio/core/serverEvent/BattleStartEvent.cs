/*
 * Server event holding a battle ID and end time in a nested BattleStart object; Fire passes it to
 * static On handlers.
 */
using System;
using RSG;

namespace drataVio.core.serverEvent
{
	public class BattleStartEvent : IServerEvent
	{
		public BattleStart battleStart;

		public void Fire()
		{
			if (On != null)
				On(this);
		}

		public class BattleStart
		{
			public int battleID;
			public DateTime dtEnd;
		}

		public delegate void OnBattleStartEventDelegate(BattleStartEvent e);

		public static event OnBattleStartEventDelegate On;
	}
}
