/*
 * After enableTime, activates and restarts the particle system, then after duration further
 * seconds stops, clears and deactivates it; a stop at either stage ends with it hidden.
 */
using drataVio.core;
using RSG;
using UnityEngine;

namespace drataVio.cutscene.misc
{
	public class ParticleEffect : AAction
	{
		public ParticleSystem effect;
		public float enableTime;
		public float duration;

		public override IPromise Run()
		{
			return App.promiseTimer.WaitUntil(timeData =>
			{
				if (timeData.elapsedTime >= enableTime)
				{
					effect.SetActive(true);
					// Stop and Clear before Play so a system already playing restarts from empty.
					effect.Stop();
					effect.Clear();
					effect.Play();
				}

				return !_parent.isRunning || (timeData.elapsedTime >= enableTime);
			}).Then(() =>
			{
				return App.promiseTimer.WaitUntil(timeData =>
				{
					if (!_parent.isRunning || timeData.elapsedTime >= duration)
					{
						effect.Stop();
						effect.Clear();
						effect.SetActive(false);
					}

					return !_parent.isRunning || (timeData.elapsedTime >= duration);
				});
			});
		}
	}
}
