/*
 * Places the unit at target once startTime is reached unless the cutscene stopped; the wait
 * resolves on that same poll.
 */
using RSG;
using UnityEngine;

namespace drataVio.cutscene.unit
{
	public class Set : AAction
	{
		public float startTime;
		public Transform target;

		public override IPromise Run(Unit unit)
		{
			return App.promiseTimer.WaitUntil(timeData =>
			{
				if (_parent.isRunning && (timeData.elapsedTime >= startTime))
				{
					unit.SetWorldPosition(target);
				}


				// Runs on every poll, so the label is set even before startTime.
				unit.currentAction = "set (" + target.name + ") @" + startTime;

				return !_parent.isRunning || (timeData.elapsedTime >= startTime);
			});
		}
	}
}
