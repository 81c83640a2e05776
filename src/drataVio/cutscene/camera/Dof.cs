/*
 * After startTime, blends the camera's depth-of-field focal size, focal length and aperture from
 * their values at call time to the configured ones over animationSeconds, or sets them at once
 * when that is zero; a stop ends either wait without further changes.
 */
using RSG;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

namespace drataVio.cutscene.camera
{
	public class Dof : AAction
	{
		public float startTime;
		public float animationSeconds;
		
		public float fLength;
		public float fSize;
		public float aperture;

		public override IPromise Run(Camera cam)
		{
			// Start values are read when Run is called, before startTime has elapsed.
			var camDof = cam.GetComponent<DepthOfField>();
			var startFocalSize = camDof.focalSize;
			var startFocalLength = camDof.focalLength;
			var startAperture = camDof.aperture;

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
					camDof.focalSize = fSize;
					camDof.focalLength = fLength;
					camDof.aperture = aperture;
					
					return Promise.Resolved();
				}

				return App.promiseTimer.WaitUntil(timeData =>
				{
					if (!_parent.isRunning)
					{
						return true;
					}

					// This wait's elapsed time starts from zero; e.g. animationSeconds 2 polled at
					// 0.5s gives t 0.25, and Mathf.Lerp clamps t, so the final poll lands on the
					// targets.
					var t = timeData.elapsedTime / animationSeconds;

					camDof.focalSize = Mathf.Lerp(startFocalSize, fSize, t);
					camDof.focalLength = Mathf.Lerp(startFocalLength, fLength, t);
					camDof.aperture = Mathf.Lerp(startAperture, aperture, t);

					return !_parent.isRunning || (t >= 1);
				});
			});
		}
	}
}
