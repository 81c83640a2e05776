/*
 * Language dropdown row. The stored language code is matched against each option's image name to
 * find the current index. Picking another option asks for confirmation: on yes the choice is
 * stored and the app reloads, otherwise the dropdown snaps back.
 */
using drataVio;
using drataVio.core;
using drataVio.models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.settings
{
	public class LanguageSetting : MonoBehaviour
	{
		public Text label;
		public Text hint;
		public Dropdown languages;

		private int _defaultIndex;
		
		void Awake()
		{
			label.text = Models.i18n.Get ("setting_language");
			hint.text  = Models.i18n.Get ("setting_language_hint");

			var lang = DataStore.GetString("language", string.Empty);
			_defaultIndex = languages.options.FindIndex((v) => v.image.name == lang);
			
			languages.value = _defaultIndex;
			languages.captionImage.sprite = languages.options[languages.value].image;
		}

		public void OnValueChanged(int selectedIndex)
		{
			// Returning on the current index also covers a change back to _defaultIndex, as
			// ResetLanguage makes, so that does not open the dialog again.
			if (selectedIndex == _defaultIndex)
			{
				return;
			}
			
			Dialog.YesNo(Models.i18n.Get("settings.language.change.title"), Models.i18n.Get("settings.language.change.text"), ChangeLanguage, ResetLanguage, ResetLanguage);
		}

		private void ChangeLanguage()
		{
			// The option image's name serves as the stored language code, the same value Awake
			// matched against.
			DataStore.SetString("language", languages.options[languages.value].image.name);
			_defaultIndex = languages.value;
			App.Reload();
		}

		private void ResetLanguage()
		{
			languages.value = _defaultIndex;
		}
	}
}
