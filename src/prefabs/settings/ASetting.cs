/*
 * Base for settings rows. On Awake it fills the label and hint from the translation key "setting_"
 * + settingName and that key plus "_hint". It also sets the icon from iconSource when one is
 * assigned, and subclasses supply UpdateVisuals.
 */
using drataVio.models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.settings
{
	public abstract class ASetting : MonoBehaviour
	{
		[Header("Setting")]
		public string settingName;
		public Image icon;
		public Sprite iconSource;
		public Text label;
		public Text hint;

		public abstract void UpdateVisuals();

		void Awake()
		{
			if(iconSource)
				icon.sprite = iconSource;
			
			label.text = Models.i18n.Get("setting_" + settingName);
			hint.text  = Models.i18n.Get("setting_" + settingName + "_hint");
		}
	}
}
