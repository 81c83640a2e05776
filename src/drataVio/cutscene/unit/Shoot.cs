/*
 * After startTime, orders the unit to shoot at target for seconds and then waits that long before
 * resolving; a stop at either stage ends without further orders.
 */
using RSG;
using UnityEngine;

namespace drataVio.cutscene.unit
{
	public class Shoot : AAction
	{
		public float startTime;
		public float seconds;
		public Transform target;

		public override IPromise Run(Unit unit)
		{
			return App.promiseTimer.WaitUntil(timeData =>
			{
				if (!_parent.isRunning)
				{
					return true;
				}
				return !_parent.isRunning || (timeData.elapsedTime >= startTime);
			}).Then(() =>
			{
				if (!_parent.isRunning)
				{
					return Promise.Resolved();
				}

				// E.g. target Enemy, seconds 2 and startTime 5 give "shoot (Enemy/2) @5".
				unit.currentAction = "shoot (" + target.name + "/" + seconds + ") @" + startTime;
				unit.ShootAt(target.transform, seconds);

				return App.promiseTimer.WaitUntil(timeData =>
				{
					return !_parent.isRunning || (timeData.elapsedTime >= seconds);
				});
			});
		}
	}
}
