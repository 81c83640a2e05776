/*
 * Server event reporting an expired item by type string and end time; Fire passes it to the static
 * On handlers if subscribed.
 */
using System;
using drataVio.models;

namespace drataVio.core.serverEvent
{
	public class DurationItemExpiredEvent : IServerEvent
	{
		public string     type;
		public DateTime dtEnd;

		public void Fire()
		{
			if (On != null)
				On(this);
		}

		public delegate void OnDurationItemExpiredEventDelegate(DurationItemExpiredEvent e);

		public static event OnDurationItemExpiredEventDelegate On;
	}
}
