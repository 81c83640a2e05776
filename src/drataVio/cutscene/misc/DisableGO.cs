/*
 * Deactivates go once disableTime is reached, or immediately if the cutscene stops first, so the
 * object ends hidden either way.
 */
using RSG;
using UnityEngine;

namespace drataVio.cutscene.misc
{
	public class DisableGO : AAction
	{
		public GameObject go;
		public float disableTime;

		public override IPromise Run()
		{
			return App.promiseTimer.WaitUntil(timeData =>
			{
				if (timeData.elapsedTime >= disableTime || !_parent.isRunning)
				{
					go.SetActive(false);
				}

				return !_parent.isRunning || (timeData.elapsedTime >= disableTime);
			});
		}
	}
}
