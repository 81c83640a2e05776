/*
 * Payload-free server event; Fire calls the static On handlers with this instance if any are
 * subscribed.
 */
using drataVio.models;

namespace drataVio.core.serverEvent
{
	public class AskForReviewEvent : IServerEvent
	{
		public void Fire()
		{
			if (On != null)
				On(this);
		}

		public delegate void OnAskForReviewEventDelegate(AskForReviewEvent e);

		public static event OnAskForReviewEventDelegate On;
	}
}
