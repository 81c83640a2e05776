/*
 * Connects a ToggleSetting row to the Settings entry named by its settingName. Awake looks the
 * entry up, and OnEnable loads its current state into _val and hands this model to the row. Each
 * toggle then saves the new value locally and applies it.
 */
using drataVio.models.types;
using UnityEngine;
using ToggleModel = prefabs.settings.ToggleSetting.Model;

namespace prefabs.settings
{
	public class GenericToggleSetting : MonoBehaviour, ToggleModel
	{
		public ToggleSetting toggle;
		
		private Settings _setting;
		private bool _val;
		
		public bool value
		{
			get { return _val; }
			set {
				_val = value;
				_setting.SaveLocally(_val);
				_setting.SetValue(_val);
			}
		}

		void Awake()
		{
			_setting = Settings.instance[toggle.settingName];
		}

		void OnEnable()
		{			
			// Written to the field rather than the property, so loading the state does not save it
			// again.
			_val = _setting.IsEnabled();
			toggle.Setup (this);
		}

		public void Toggle()
		{
			value = !value;
		}
	}
}
