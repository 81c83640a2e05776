/*
 * With no start delay, moves and turns the camera toward this object's position and rotation while
 * blending field of view and depth-of-field focal size, focal length and aperture toward the
 * configured values, all over animationSeconds.
 */
using RSG;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

namespace drataVio.cutscene.camera
{
	public class Animate : AAction
	{
		public float fov;
		public float animationSeconds;

		public float fLength;
		public float fSize;
		public float aperture;


		public override IPromise Run(Camera cam)
		{
			var startPos = cam.transform.position;
			var startOrientation = cam.transform.localEulerAngles;
			var startFov = cam.fieldOfView;

			var endPos = transform.position;
			var endOrientation = transform.localEulerAngles;
			var endFov = fov;

			var animationTime = 0f;

			// The camera must carry a DepthOfField component; Rig declares it as required.
			var camDof = cam.GetComponent<DepthOfField>();
			var startFocalSize = camDof.focalSize;
			var startFocalLength = camDof.focalLength;
			var startAperture = camDof.aperture;

			return App.promiseTimer.WaitUntil(
				timeData =>
				{
					// A stop leaves the camera wherever the last poll put it.
					if (!_parent.isRunning)
					{
						return true;
					}

					// Time is summed from per-poll deltas; e.g. animationSeconds 4 after polls
					// totalling 1s gives t 0.25.
					animationTime += timeData.deltaTime;
					var t = animationTime / animationSeconds;

						// Lerp and LerpAngle clamp t to 1, so a final poll that overshoots lands
						// exactly on the end values.
						cam.transform.position = Vector3.Lerp(startPos, endPos, t);
						cam.transform.localEulerAngles = new Vector3(
							Mathf.LerpAngle(startOrientation.x, endOrientation.x, t),
							Mathf.LerpAngle(startOrientation.y, endOrientation.y, t),
							Mathf.LerpAngle(startOrientation.z, endOrientation.z, t));
						cam.fieldOfView = Mathf.Lerp(startFov, endFov, t);

						camDof.focalSize = Mathf.Lerp(startFocalSize, fSize, t);
						camDof.focalLength = Mathf.Lerp(startFocalLength, fLength, t);
						camDof.aperture = Mathf.Lerp(startAperture, aperture, t);


					return animationTime >= animationSeconds;
				});
		}
	}
}
