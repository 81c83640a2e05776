/*
 * Music-volume model. Init binds Settings.MUSIC and loads the stored level, and SetVolume sends
 * the level to the music channel.
 */
using drataVio.core;
using drataVio.models.types;
using scene.audio;
using UnityEngine;

namespace prefabs.settings
{
	public class MusicSetting : AAudioSetting
	{
		private const int VOLUME_DEFAULT = 6;
		
		public override void Init()
		{
			_setting = Settings.MUSIC;
			value   = GetVolume();
		}

		public static int GetVolume()
		{
			// Starts at 6 when the setting is enabled and nothing is stored, otherwise at 0.
			return DataStore.GetInt(Settings.MUSIC.dataStoreName, Settings.MUSIC.IsEnabled() ? VOLUME_DEFAULT : VOLUME_OFF);
		}

		protected override void SetVolume()
		{
			SoundController.SetChannelVolume(SoundChannel.MUSIC, value);
		}
	}
}
