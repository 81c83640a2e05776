/*
 * Holds a changeType string. Fire passes the event to On's subscribers, doing nothing without any.
 */
namespace drataVio.core.serverEvent
{
	public class UnlockChallengeEvent : IServerEvent
	{
		//INPUT:
		//<unlockChallenge/>
		public string changeType;

		public delegate void OnUnlockChallengeEventDelegate(UnlockChallengeEvent e);
		public static event OnUnlockChallengeEventDelegate On;

		public void Fire() {
			if(On != null) On(this);
		}
	}
}
