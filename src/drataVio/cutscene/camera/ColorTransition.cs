/*
 * After startTime, fades an Image from startColor to endColor over fadeSeconds, activating it once
 * fading begins and hiding it at the end if endColor is fully transparent.
 */
using drataVio.core;
using RSG;
using UnityEngine;
using UnityEngine.UI;

namespace drataVio.cutscene.camera
{
	public class ColorTransition : AAction
	{
		public float startTime;
		public float fadeSeconds;

		public Color startColor;
		public Color endColor;
		public Image target;

		public override IPromise Run(Camera cam)
		{
			// A cutscene already stopped when Run is called resolves without waiting.
			if (!_parent.isRunning)
			{
				return Promise.Resolved();
			}

			return App.promiseTimer.WaitUntil(timeData =>
			{
				return !_parent.isRunning || (timeData.elapsedTime >= startTime);
			}).Then(() =>
			{

				return App.promiseTimer.WaitUntil(timeData =>
				{
					if (!_parent.isRunning)
					{
						return true;
					}

					var t = timeData.elapsedTime / fadeSeconds;

					// At t zero the image is left as it was; Color.Lerp clamps t, so the final
					// poll sets exactly endColor.
					if (t > 0)
					{
						target.SetActive(true);
						target.color = Color.Lerp(startColor, endColor, t);
					}

					if (t >= 1 && endColor.a == 0)
					{
						target.SetActive(false);
					}

					return !_parent.isRunning || (t >= 1);
				});
			});
		}
	}
}
