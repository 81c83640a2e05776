/*
 * Server event carrying an achievement; Fire hands this instance to the static On handlers and
 * does nothing when none are subscribed.
 */
using drataVio.models;
using drataVio.models.types;

namespace drataVio.core.serverEvent
{
	public class AchievementEvent : IServerEvent
	{
		public Achievement achievement;

		public void Fire()
		{
			if (On != null)
				On(this);
		}

		public delegate void OnAchievementEventDelegate(AchievementEvent e);

		public static event OnAchievementEventDelegate On;
	}
}
