/*
 * Server event giving the group's tag and name; Fire notifies the static On handlers if any are
 * subscribed.
 */
using drataVio.models;

namespace drataVio.core.serverEvent
{
	public class DismissedFromGroupEvent : IServerEvent
	{
		public string tag;
		public string name;

		public string groupText
		{
			// Formats as "[tag] name", so tag ABC and name Foo give "[ABC] Foo".
			get { return string.Format("[{0}] {1}", tag, name); }
		}

		public void Fire()
		{
			if (On != null)
				On(this);
		}

		public delegate void OnDismissedFromGroupEventDelegate(DismissedFromGroupEvent e);

		public static event OnDismissedFromGroupEventDelegate On;
	}
}
