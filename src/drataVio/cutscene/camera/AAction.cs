/*
 * Base for camera actions: Prepare records the cutscene whose running flag Run polls, then starts
 * Run on the camera.
 */
using RSG;
using UnityEngine;

namespace drataVio.cutscene.camera
{
	public abstract class AAction : MonoBehaviour
	{
		protected ACutscene _parent;

		public RSG.IPromise Prepare(ACutscene parent, Camera cam)
		{
			_parent = parent;
			return Run(cam);
		}

		public abstract IPromise Run(Camera cam);
	}
}
