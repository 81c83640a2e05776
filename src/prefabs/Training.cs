/*
 * Fullscreen training window that connects unit tiles to the skill editor. Opening it shows a
 * tutorial step, turns on unit rendering and resets the editor to its disabled state. Closing it
 * discards unsaved edits through RevertAll.
 */
using drataVio;
using scene;
using scene.audio;
using scene.ui;
using UnityEngine;

namespace prefabs
{
	public class Training : FullscreenWindow
	{
		public SkillManager skillManager;

		private void OnEnable()
		{
			Feedback.AddTutorialStep(drataVio.tutorial.Tutorial.NoTrainingGroundsStep()).Show();

			UiController.EnableRenderUnits(true);
			Sound.WINDOW_OPEN.Play();

			Reset();
		}


		private void OnDisable()
		{
			UiController.EnableRenderUnits(false);
		}


		public void ActivateUnit(TrainingUnit unit)
		{
			skillManager.Enable(unit);
		}


		public override void OnClose()
		{
			skillManager.RevertAll();
		}


		public void OnResetClick()
		{
			Sound.BUTTON.Play();
			Reset();
		}


		private void Reset()
		{
			skillManager.Disable();
		}
	}
}
