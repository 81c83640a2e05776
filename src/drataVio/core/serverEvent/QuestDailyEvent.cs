/*
 * Wraps a UserQuest for a daily quest. Fire passes the event to On's subscribers, if any.
 */
using static drataVio.models.User;

namespace drataVio.core.serverEvent
{
	public class QuestDailyEvent : IServerEvent
	{
		//INPUT:
		//<questDaily id="DAILY_FISHER_30" refreshTime="1"/>
		public UserQuest quest;

		public delegate void OnQuestDailyEventDelegate(QuestDailyEvent e);
		public static event OnQuestDailyEventDelegate On;

		public void Fire() {
			if(On != null) On(this);
		}
	}
}
