/*
 * Named music track; Play goes to SoundController, which stops the current track and starts the
 * source with this name.
 */
namespace scene.audio {
	public class MusicTrack : IPlayableAudio {

		public readonly string name;

		public MusicTrack(string name) {
			this.name = name;
		}

		public void Play() {
			SoundController.PlayMusic(this);
		}

		public static readonly MusicTrack DEFAULT = new MusicTrack("default");
		public static readonly MusicTrack BATTLE = new MusicTrack("battle");
	}
}
