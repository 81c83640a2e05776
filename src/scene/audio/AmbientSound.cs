/*
 * Named ambient loop; Play hands it to SoundController, which plays the audio source with the
 * matching name.
 */
namespace scene.audio {
	public class AmbientSound : IPlayableAudio {

		public readonly string name;

		public AmbientSound(string name) {
			this.name = name;
		}

		public void Play() {
			SoundController.PlayAmbient(this);
		}

		public static readonly AmbientSound DEFAULT = new AmbientSound("default");
		public static readonly AmbientSound BATTLE = new AmbientSound("battle");
	}
}
