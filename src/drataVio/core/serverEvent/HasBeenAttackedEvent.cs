/*
 * Payload-free server event; Fire passes this instance to the static On handlers when any are
 * subscribed.
 */
using drataVio.models;

namespace drataVio.core.serverEvent
{
	public class HasBeenAttackedEvent : IServerEvent
	{
		public void Fire()
		{
			if (On != null)
				On(this);
		}

		public delegate void OnHasBeenAttackedEventDelegate(HasBeenAttackedEvent e);

		public static event OnHasBeenAttackedEventDelegate On;
	}
}
