/*
 * Each channel names an AudioMixer parameter that SoundController.SetChannelVolume writes in
 * decibels.
 */
namespace scene.audio {
	public sealed class SoundChannel {

		public static readonly SoundChannel AMBIENCE = new SoundChannel{name = "ambientVol"};
		public static readonly SoundChannel SFX = new SoundChannel{name = "soundVol"};
		public static readonly SoundChannel MUSIC = new SoundChannel{name = "musicVol"};

		public string name { get; private set; }
	}
}
