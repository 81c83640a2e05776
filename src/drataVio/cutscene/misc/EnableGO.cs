/*
 * Activates go once enableTime is reached; a stop before that ends the wait without touching the
 * object.
 */
using RSG;
using UnityEngine;

namespace drataVio.cutscene.misc
{
	public class EnableGO : AAction
	{
		public GameObject go;
		public float enableTime;

		public override IPromise Run()
		{
			return App.promiseTimer.WaitUntil(timeData =>
			{
				if (timeData.elapsedTime >= enableTime)
				{
					go.SetActive(true);
				}

				return !_parent.isRunning || (timeData.elapsedTime >= enableTime);
			});
		}
	}
}
