/*
 * Buffers decoded server events in a FIFO queue. AddEvents appends them; Fire drains the queue and
 * fires each event in arrival order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace drataVio.core.serverEvent
{
	public static class ServerEventStore
	{
		private static readonly Queue<IServerEvent> _eventQueue = new Queue<IServerEvent>();

		public static void AddEvents(IServerEvent[] events)
		{
			foreach (IServerEvent e in events)
			{
				_eventQueue.Enqueue(e);
			}
		}

		public static void Fire()
		{
			// Checks Count on each pass, so events queued during Fire run in the same call. A
			// failing event is logged and the rest continue.
			while (_eventQueue.Count > 0)
			{
				IServerEvent serverEvent = _eventQueue.Dequeue();

				try
				{
					serverEvent.Fire();
				}
				catch (Exception ex)
				{
					Debug.LogException(ex);
				}
			}
		}
	}
}
