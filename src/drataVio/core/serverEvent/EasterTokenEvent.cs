/*
 * Server event carrying an egg count; Fire notifies the static On handlers, declared with
 * OnEasterEggEventDelegate.
 */
using drataVio.models;

namespace drataVio.core.serverEvent
{
	public class EasterTokenEvent : IServerEvent
	{
		public int easterEggs;

		public void Fire()
		{
			if (On != null)
				On(this);
		}

		public delegate void OnEasterEggEventDelegate(EasterTokenEvent e);

		public static event OnEasterEggEventDelegate On;
	}
}
