/*
 * Named one-shot effect. Play asks SoundController to play the audio source with the same name,
 * only while the sound setting is enabled. Each static instance's name must match a source in
 * SoundController's sound list, or the dictionary lookup throws.
 */
namespace scene.audio {
	public class Sound : IPlayableAudio {

		public readonly string name;

		public Sound(string name) {
			this.name = name;
		}

		public void Play() {
			SoundController.PlaySound(this);
		}

		public static readonly Sound BUTTON = new Sound("buttonClick");
		public static readonly Sound WINDOW_OPEN = new Sound("windowOpen");
		public static readonly Sound WINDOW_CLOSE = new Sound("windowClose");
		public static readonly Sound TRANSFER_WARES = new Sound("transferWares");
		public static readonly Sound COINS_SPENT = new Sound("coinsSpent");
		public static readonly Sound NEW_MESSAGE = new Sound("newMessage");
		public static readonly Sound FEEDBACK = new Sound("feedback");
		public static readonly Sound VICTORY = new Sound("victory");
		public static readonly Sound DEFEAT = new Sound("defeat");
		public static readonly Sound EXPLOSION = new Sound("explosion");
	}
}
