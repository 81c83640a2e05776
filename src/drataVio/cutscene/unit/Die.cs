/*
 * Kills the unit once startTime is reached unless the cutscene stopped first; the currentAction
 * label is written either way.
 */
using RSG;
using UnityEngine;

namespace drataVio.cutscene.unit
{
	public class Die : AAction
	{
		public float startTime;

		public override IPromise Run(Unit unit)
		{
			return App.promiseTimer.WaitUntil(timeData =>
			{
				return !_parent.isRunning || (timeData.elapsedTime >= startTime);
			}).Then(() =>
			{
				if (_parent.isRunning)
				{
					unit.Die();
				}

				unit.currentAction = "die @" + startTime;

				return Promise.Resolved();
			});

		}
	}
}
