/*
 * Once startTime is reached, turns the unit toward target if the cutscene is still running; the
 * label is set even after a stop.
 */
using RSG;
using UnityEngine;

namespace drataVio.cutscene.unit
{
	public class Look : AAction
	{
		public float startTime;
		public Transform target;

		public override IPromise Run(Unit unit)
		{
			return App.promiseTimer.WaitUntil(timeData =>
			{
				return !_parent.isRunning || (timeData.elapsedTime >= startTime);
			}).Then(() =>
			{
				if (_parent.isRunning)
				{
					unit.LookAt(target.transform);
				}

				unit.currentAction = "look (" + target.name + ") @" + startTime;

				return Promise.Resolved();
			});
		}
	}
}
