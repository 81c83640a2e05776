/*
 * Wraps a UserQuest. Fire passes the event to On's subscribers, doing nothing without any.
 */
using static drataVio.models.User;

namespace drataVio.core.serverEvent
{
	public class QuestEvent : IServerEvent
	{
		//INPUT:
		//<quest id="BIGGEST_FISH_10000_24"/>
		public UserQuest quest;

		public delegate void OnQuestEventDelegate(QuestEvent e);
		public static event OnQuestEventDelegate On;

		public void Fire() {
			if(On != null) On(this);
		}
	}
}
