/*
 * Sound-effects volume model. Init binds Settings.SOUND and loads the stored level, and SetVolume
 * sends it to the SFX channel.
 */
using drataVio.core;
using drataVio.models.types;
using scene.audio;
using UnityEngine;

namespace prefabs.settings
{
	public class SoundSetting : AAudioSetting
	{
		private const int VOLUME_DEFAULT = 6;
		
		public override void Init()
		{
			_setting = Settings.SOUND;
			value   = GetVolume();
		}
	
		public static int GetVolume()
		{
			// Starts at 6 when the setting is enabled and nothing is stored, otherwise at 0.
			return DataStore.GetInt(Settings.SOUND.dataStoreName, Settings.SOUND.IsEnabled() ? VOLUME_DEFAULT : VOLUME_OFF);
		}

		protected override void SetVolume()
		{
			SoundController.SetChannelVolume(SoundChannel.SFX, value);
		}
	}
}
