/*
 * After startTime, blends field of view from its value at call time to fov over animationSeconds,
 * or sets it at once when that is zero; a stop ends either wait.
 */
using RSG;
using UnityEngine;

namespace drataVio.cutscene.camera
{
	public class Fov : AAction
	{
		public float startTime;
		public float animationSeconds;
		public float fov;

		public override IPromise Run(Camera cam)
		{
			var startFov = cam.fieldOfView;
			var endFov = this.fov;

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
					cam.fieldOfView = endFov;

					return Promise.Resolved();
				}

				return App.promiseTimer.WaitUntil(timeData =>
				{
					if (!_parent.isRunning)
					{
						return true;
					}

					// E.g. start 60, fov 30, animationSeconds 2: at 1s t is 0.5 and the field of
					// view is 45.
					var t = timeData.elapsedTime / animationSeconds;
					cam.fieldOfView = Mathf.Lerp(startFov, endFov, t);

					return !_parent.isRunning || (t >= 1);
				});
			});
		}
	}
}
