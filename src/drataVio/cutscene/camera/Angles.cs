/*
 * After startTime, rotates the camera from its local Euler angles to this object's over
 * animationSeconds, or snaps there when that is zero.
 */
using RSG;
using UnityEngine;

namespace drataVio.cutscene.camera
{
	public class Angles : AAction
	{
		public float startTime;
		public float animationSeconds;

		public override IPromise Run(Camera cam)
		{
			// Both angle sets are captured when Run is called, not when the delay ends.
			var startAngles = cam.transform.localEulerAngles;
			var endAngles = transform.localEulerAngles;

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
					cam.transform.localEulerAngles = endAngles;
					return Promise.Resolved();
				}

				return App.promiseTimer.WaitUntil(timeData =>
				{
					// Each wait's elapsed time starts from zero, so t runs from 0; e.g.
					// animationSeconds 2 polled at 1s gives t 0.5, and LerpAngle takes the shorter
					// way round each axis.
					var t = timeData.elapsedTime / animationSeconds;
					cam.transform.localEulerAngles = new Vector3(Mathf.LerpAngle(startAngles.x, endAngles.x, t), Mathf.LerpAngle(startAngles.y, endAngles.y, t), Mathf.LerpAngle(startAngles.z, endAngles.z, t));

					return !_parent.isRunning || (t >= 1);
				});
			});
		}
	}
}
