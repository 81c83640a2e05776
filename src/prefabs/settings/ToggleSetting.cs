/*
 * On/off settings row that draws a Model's boolean as on and off images. Setup must be called
 * before the first click or redraw, since both read _model; GenericToggleSetting calls it in its
 * OnEnable.
 */
using drataVio.core;
using scene.audio;
using UnityEngine;

namespace prefabs.settings
{
	public class ToggleSetting : ASetting
	{
		[Header("Toggle")]
		public UnityEngine.UI.Button toggle;
		public UnityEngine.UI.Image on;
		public UnityEngine.UI.Image off;
		
		private ToggleSetting.Model _model;
		
		public void Setup(ToggleSetting.Model model)
		{
			_model = model;
			UpdateVisuals();
		}
		
		// Callbacks
		
		public virtual void OnToggleClick()
		{
			Sound.BUTTON.Play();
			
			_model.Toggle();
			// Model has no change event, so the row redraws itself after toggling.
			UpdateVisuals();
		}

		// Gui
		
		public override void UpdateVisuals()
		{
			on.SetActive(_model.value);
			off.SetActive(!_model.value);
		}		
		
		// Model
		
		public interface Model
		{
			bool value { get; set; }
			void Toggle();
		}
	}
}
