/*
 * After startTime, moves the camera in a straight line from where it was at call time to this
 * object's world position over animationSeconds, or jumps there when that is zero.
 */
using RSG;
using UnityEngine;

namespace drataVio.cutscene.camera
{
	public class Position : AAction
	{
		public float startTime;
		public float animationSeconds;

		public override IPromise Run(Camera cam)
		{
			var startPos = cam.transform.position;
			var endPos = transform.position;

			return App.promiseTimer.WaitUntil(timeData =>
			{
				return !_parent.isRunning || (timeData.elapsedTime >= startTime);
			}).Then(() =>
			{
				if (!_parent.isRunning)
				{
					return Promise.Resolved();
				}

				if (animationSeconds == 0)
				{
					cam.transform.position = endPos;

					return Promise.Resolved();
				}

				return App.promiseTimer.WaitUntil(timeData =>
				{
					if (!_parent.isRunning)
					{
						return true;
					}

					// Vector3.Lerp clamps t, so the final poll, where t may exceed 1, places the
					// camera exactly on the target.
					var t = timeData.elapsedTime / animationSeconds;
					cam.transform.position = Vector3.Lerp(startPos, endPos, t);

					return !_parent.isRunning || (t >= 1);
				});
			});
		}
	}
}
