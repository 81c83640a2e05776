/*
 * Waits until more than startTime seconds have passed, then plays the mapped effect if sound is
 * enabled in settings; a stopped cutscene ends the wait without playing.
 */
using System;
using drataVio.models.types;
using RSG;
using scene.audio;

namespace drataVio.cutscene.audio
{
	public class PlaySound : AAction
	{
		public string fxType;
		public float startTime;
		public float volume;
		private float _sfxVol;

		public override IPromise Run()
		{
			return App.promiseTimer.WaitUntil(timeData =>
			{
				if (_parent.isRunning && timeData.elapsedTime > startTime)
				{
					if (Settings.SOUND.IsEnabled())
					{
						SoundController.PlaySound(GetFX());
					}

					return true;
				}

				return !_parent.isRunning || (timeData.elapsedTime > startTime);
			});
		}

		private Sound GetFX()
		{
			switch (fxType)
			{
				case "explosion":
					return Sound.EXPLOSION;
				default:
					// Any fxType other than "explosion" throws here, inside the wait callback, on
					// the poll where startTime is passed.
					throw new Exception("illegal sound type: " + fxType);
			}
		}
	}
}
