/*
 * After more than startTime seconds, sends the unit through the waypoints in order, each leg
 * waiting until the unit reports being on that waypoint; after a stop, each remaining leg still
 * issues its move order but its wait ends at once.
 */
using System.Collections.Generic;
using RSG;
using UnityEngine;

namespace drataVio.cutscene.unit
{
	public class Move : AAction
	{
		public float startTime;
		public Transform[] waypoints;

		public override IPromise Run(Unit unit)
		{
			return App.promiseTimer.WaitUntil(timeData =>
			{
				return !_parent.isRunning || timeData.elapsedTime > startTime;
			}).Then(() =>
			{
				if (!_parent.isRunning)
				{
					return Promise.Resolved();
				}

				var actions = new List<System.Func<IPromise>>();
				foreach (var waypoint in waypoints)
				{
					actions.Add(RunTo(unit, waypoint));
				}

				return Promise.Sequence(actions);
			});
		}

		private System.Func<IPromise> RunTo(Unit u, Transform t)
		{
			// Deferred so Promise.Sequence issues each move only after the previous leg has
			// resolved.
			return () =>
			{
				u.RunToPosition(t.position, null);
				u.currentAction = "move (" + t.name + ") @" + startTime;

				return App.promiseTimer.WaitUntil(timeData =>
				{
					return !_parent.isRunning || u.IsOnTargetPosition(t.position);
				});
			};
		}
	}
}
