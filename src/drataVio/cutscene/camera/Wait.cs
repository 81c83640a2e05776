using RSG;
using UnityEngine;

namespace drataVio.cutscene.camera
{
	public class Wait : AAction
	{
		public float seconds;

		public override IPromise Run(Camera cam)
		{
			// Holds a Rig step open for more than seconds, or until the cutscene stops.
			return App.promiseTimer.WaitUntil(timeData =>
			{
				return !_parent.isRunning || (timeData.elapsedTime > seconds);
			});
		}
	}
}
