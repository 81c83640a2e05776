/*
 * Server event giving a happening type and its end time; Fire passes the instance to the static On
 * handlers when subscribed.
 */
using System;
using drataVio.models;
using drataVio.models.types;

namespace drataVio.core.serverEvent
{
	public class HappeningStartEvent : IServerEvent
	{
		public string type;
		public DateTime dtEnd;

		public void Fire()
		{
			if (On != null)
				On(this);
		}

		public delegate void OnHappeningStartEventDelegate(HappeningStartEvent e);

		public static event OnHappeningStartEventDelegate On;
	}
}
