/*
 * Switches the camera's vignette and chromatic aberration effect on or off and resolves at once,
 * with no timing or running check.
 */
using RSG;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

namespace drataVio.cutscene.camera
{
	public class Vignette : AAction
	{
		public bool enabled;

		public override IPromise Run(Camera cam)
		{
			var vAberration = cam.GetComponent<VignetteAndChromaticAberration>();
			vAberration.enabled = enabled;

			return Promise.Resolved();
		}
	}
}
