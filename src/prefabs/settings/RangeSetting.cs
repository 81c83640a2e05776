/*
 * Volume row with up, down and mute buttons over an AAudioSetting model. The buttons call the
 * model and play the click sound. The model's Changed event triggers UpdateVisuals, so the display
 * follows the model rather than the clicks.
 */
using drataVio;
using drataVio.core;
using models;
using scene.audio;
using UnityEngine;

namespace prefabs.settings
{
	public class RangeSetting :  ASetting
	{
		[Header("Range")]
		public UnityEngine.UI.Button up;        
		public UnityEngine.UI.Button down;
		public UnityEngine.UI.Text display;
		[Header("Mute")]
		public UnityEngine.UI.Button toggle;
		public UnityEngine.UI.Image off;
		[Header("Model")]
		public AAudioSetting model;

		void OnEnable()
		{
			// Subscribed before Init so the initial value assignment, which raises Changed,
			// already draws the row. OnDisable removes the handler so re-enabling does not add a
			// second one.
			model.Changed += UpdateVisuals;
			model.Init();
		}

		void OnDisable()
		{
			model.Changed -= UpdateVisuals;
		}
		
		// Callbacks
		
		public virtual void OnButtonUpClick()
		{
			model.StepUp();
			Sound.BUTTON.Play();
		}

		public virtual void OnButtonDownClick()
		{
			model.StepDown();
			Sound.BUTTON.Play();
		}

		public void OnToggleClick()
		{
			model.Toggle();
			Sound.BUTTON.Play();
		}
	
		// Gui
		
		public override void UpdateVisuals ()
		{
			up.interactable   = model.CanStepUp();
			down.interactable = model.CanStepDown();
			
			display.text  = model.ToString();
			// A muted level such as -6 shows as a dimmed "6" with the off icon. Zero also shows
			// the off icon, but at full brightness.
			display.color = model.value < 0 ? BraretiaColor.WHITE_A64 : BraretiaColor.WHITE;
			
			off.SetActive(model.value <= 0);
		}		
		
		// Model
		
		public interface Model
		{
			int value { get; set; }
			void StepUp();
			void StepDown();
			bool CanStepUp();
			bool CanStepDown();
			void Toggle();
			event System.Action Changed;
		}
	}
}
