/*
 * Server event carrying battle info of type GetBattleInfo.Result; Fire passes it to the static On
 * handlers when any exist.
 */
using drataVio.core.actions;
using drataVio.models;

namespace drataVio.core.serverEvent
{
	public class BattleReportEvent : IServerEvent
	{
		public GetBattleInfo.Result battle;

		public void Fire()
		{
			if (On != null)
				On(this);
		}

		public delegate void OnBattleReportEventDelegate(BattleReportEvent e);

		public static event OnBattleReportEventDelegate On;
	}
}
