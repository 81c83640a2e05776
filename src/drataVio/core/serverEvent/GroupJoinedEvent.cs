/*
 * Server event giving the joined group's tag and name; Fire passes it to the static On handlers
 * when subscribed.
 */
using drataVio.models;

namespace drataVio.core.serverEvent
{
	public class GroupJoinedEvent : IServerEvent
	{
		public string tag;
		public string name;

		public string groupText
		{
			// Yields "[tag] name", e.g. tag ABC and name Foo give "[ABC] Foo".
			get { return string.Format("[{0}] {1}", tag, name); }
		}

		public void Fire()
		{
			if (On != null)
				On(this);
		}

		public delegate void OnGroupJoinedEventDelegate(GroupJoinedEvent e);

		public static event OnGroupJoinedEventDelegate On;

	}
}
