/*
 * Waits until more than startTime seconds have passed, then starts the mapped music track; if the
 * cutscene stops first, the wait ends without playing anything.
 */
using RSG;
using scene.audio;

namespace drataVio.cutscene.audio
{
	public class PlayMusic : AAction
	{
		public string musicType;
		public float startTime;

		public override IPromise Run()
		{
			return App.promiseTimer.WaitUntil(timeData =>
			{
				if (_parent.isRunning && timeData.elapsedTime > startTime)
				{
					SoundController.PlayMusic(GetMusicTrack());
					return true;
				}

				return !_parent.isRunning || (timeData.elapsedTime > startTime);
			});
		}

		private MusicTrack GetMusicTrack()
		{
			// Only "battle" is recognized; any other string, null included, gives the default
			// track.
			switch (musicType)
			{
				case "battle":
					return MusicTrack.BATTLE;
				default:
					return MusicTrack.DEFAULT;
			}
		}
	}
}
