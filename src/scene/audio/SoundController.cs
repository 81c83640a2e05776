/*
 * Singleton audio component that plays sounds, ambience and music by name through dictionaries
 * built in Awake from the serialized source arrays. Awake stores the instance, subscribes to
 * setting changes and applies each current setting at once, which starts the default ambience and
 * music when enabled. The static Play methods do nothing before an instance exists or while their
 * setting is off; StopMusic and SetChannelVolume have no such guard. It plays coin and message
 * cues on user changes and follows the camera through Move.
 */
using System.Collections.Generic;
using drataVio.models;
using drataVio.models.types;
using prefabs.settings;
using UnityEngine;
using UnityEngine.Audio;

namespace scene.audio {
	public class SoundController : MonoBehaviour {

		public AudioSource soundSource;
		public AudioSource ambientSource;
		public AudioSource musicSource;
		public AudioMixer master;

		public AudioSource[] soundSources;
		public AudioSource[] ambientSources;
		public AudioSource[] musicSources;

		private static SoundController _instance;
		private Dictionary<string, AudioSource> _soundByName;
		private Dictionary<string, AudioSource> _ambientByName;
		private Dictionary<string, AudioSource> _musicByName;

		/// <summary>
		/// -1 means no value seen yet, so the first user change only records a baseline without
		/// playing a cue.
		/// </summary>
		private int _prevCoin = -1;
		private int _prevUserUnreadMessages = -1;
		private AudioSource _currentAmbient;
		private AudioSource _currentMusic;

		private void Awake() {
			_instance = this;
			// Kept across scene loads; each Awake overwrites the static _instance.
			DontDestroyOnLoad(this);
			TranslateAudioSources(soundSources, out _soundByName);
			TranslateAudioSources(ambientSources, out _ambientByName);
			TranslateAudioSources(musicSources, out _musicByName);

			// The first source of each array is current before anything plays, so the Stop calls
			// in DoPlayAmbient and DoPlayMusic have a source. Both arrays must be non-empty.
			_currentAmbient = ambientSources[0];
			_currentMusic = musicSources[0];

			ChangeEventSource<User>.Changed += OnUserChanged;
			Settings.SOUND.Changed += OnSoundSettingChanged;
			OnSoundSettingChanged(Settings.SOUND.IsEnabled());

			Settings.AMBIENCE.Changed += OnAmbienceSettingChanged;
			OnAmbienceSettingChanged(Settings.AMBIENCE.IsEnabled());
			Settings.MUSIC.Changed += OnMusicSettingChanged;
			OnMusicSettingChanged(Settings.MUSIC.IsEnabled());
		}

		/// <summary>
		/// Keys are the sources' object names; two sources with the same name make Dictionary.Add
		/// throw.
		/// </summary>
		private static void TranslateAudioSources(AudioSource[] origin, out Dictionary<string, AudioSource> target) {
			target = new Dictionary<string, AudioSource>(origin.Length);
			foreach (AudioSource a in origin) {
				target.Add(a.name, a);
			}
		}

		/// <summary>
		/// Maps 0..1 to -80..0 dB on a log curve. Volume 1 gives ln(90)/ln(90)*80-80 = 0 dB; 0.5
		/// gives ln(45.5)/ln(90)*80-80 ≈ -12 dB; 0 or less gives -80 dB, used as mute.
		/// </summary>
		private static float LogarithmicDbTransform(float volume) {
			if (volume <= 0) {
				return -80; // -80dB --> mute
			}
			volume = Mathf.Log(89 * volume + 1) / Mathf.Log(90) * 80;
			return volume - 80; // -80dB --> 0dB
		}


		/// <summary>
		/// Example: volume 5 becomes 0.5 and about -12 dB on the channel's mixer parameter.
		/// </summary>
		public static void SetChannelVolume(SoundChannel channel, int volume) {
			_instance.master.SetFloat(channel.name, LogarithmicDbTransform(volume / 10f));
		}

		public static void PlaySound(Sound sound) {
			if (_instance != null && Settings.SOUND.IsEnabled()) {
				_instance.DoPlaySound(sound);
			}
		}

		private void DoPlaySound(Sound sound) {
			_soundByName[sound.name].Play();
		}

		public static void PlayAmbient(AmbientSound ambient) {
			if (_instance != null && Settings.AMBIENCE.IsEnabled()) {
				_instance.DoPlayAmbient(ambient);
			}
		}

		private void DoPlayAmbient(AmbientSound ambient) {
			_currentAmbient.Stop();
			_currentAmbient = _ambientByName[ambient.name];
			_currentAmbient.Play();
		}

		public static void PlayMusic(MusicTrack track) {
			if (_instance != null && Settings.MUSIC.IsEnabled()) {
				_instance.DoPlayMusic(track);
			}
		}

		public static void StopMusic() {
			_instance._currentMusic.Stop();
		}

		public static void MuteAllAudio() {
			// Pauses all audio globally through the listener instead of changing any volume.
			AudioListener.pause = true;
		}

		public static void UnMuteAllAudio() {
			AudioListener.pause = false;
		}

		private void DoPlayMusic(MusicTrack track) {
			_currentMusic.Stop();
			_currentMusic = _instance._musicByName[track.name];
			_currentMusic.Play();
		}

		public void OnUserChanged() {
			// Cues play only when coins drop or unread messages rise compared with the previous
			// user update.
			if (_prevCoin != -1 && Models.user.coin < _prevCoin) {
				Sound.COINS_SPENT.Play();
			}
			_prevCoin = Models.user.coin;

			if (_prevUserUnreadMessages != -1 && Models.user.numUnreadMessages > _prevUserUnreadMessages) {
				Sound.NEW_MESSAGE.Play();
			}
			_prevUserUnreadMessages = Models.user.numUnreadMessages;
		}

		public void OnSoundSettingChanged(bool isEnabled) {
			// Only soundSource is stopped when disabled; the volume is applied either way.
			if (!isEnabled) { soundSource.Stop(); }
			SetChannelVolume(SoundChannel.SFX, SoundSetting.GetVolume());
		}

		public void OnAmbienceSettingChanged(bool isEnabled) {
			// Enabling restarts the default ambience; disabling stops whichever ambient source is
			// current.
			if (isEnabled) {
				AmbientSound.DEFAULT.Play();
			} else {
				_currentAmbient.Stop();
			}
			SetChannelVolume(SoundChannel.AMBIENCE, AmbienceSetting.GetVolume());
		}

		public void OnMusicSettingChanged(bool isEnabled) {
			if (isEnabled) {
				MusicTrack.DEFAULT.Play();
			} else {
				_currentMusic.Stop();
			}
			SetChannelVolume(SoundChannel.MUSIC, MusicSetting.GetVolume());
		}

		/// <summary>
		/// Called after each camera move; does nothing before an instance exists.
		/// </summary>
		public static void Move(Vector3 worldPosition) {
			if (_instance != null) {
				_instance.transform.position = worldPosition;
			}
		}
	}
}
