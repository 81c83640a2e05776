/*
 * Stops music once stopTime is reached; the check is >=, so a stopTime of zero fires on the first
 * poll, and a stopped cutscene skips it.
 */
using RSG;
using scene.audio;

namespace drataVio.cutscene.audio
{
	public class StopMusic : AAction
	{
		public float stopTime;

		public override IPromise Run()
		{
			return App.promiseTimer.WaitUntil(timeData =>
			{
				if (_parent.isRunning && timeData.elapsedTime >= stopTime)
				{
					SoundController.StopMusic();
				}

				return !_parent.isRunning || (timeData.elapsedTime >= stopTime);
			});
		}
	}
}
