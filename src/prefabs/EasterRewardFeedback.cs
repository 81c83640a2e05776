/*
 * Fills and activates an easter reward popup, taking image and text from RewardFeedbackHelper by
 * the reward's class, type and count, and plays the feedback sound when enabled.
 */
using drataVio.core.serverEvent;
using drataVio.models;
using scene;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
	public sealed class EasterRewardFeedback : AbstractFeedback<EasterRewardEvent>
	{
		public Text text;
		public Image image;

		private void OnEnable()
		{
			Sound.FEEDBACK.Play();
		}

		public override AbstractFeedback InitFromEvent(EasterRewardEvent e)
		{
			Init(e);
			return this;
		}

		private void Init(EasterRewardEvent e)
		{
			image.sprite = RewardFeedbackHelper.GetSprite(e.clazz, e.type);
			text.text = RewardFeedbackHelper.GetText("easterEvent", e.clazz, e.type, e.num);

			gameObject.SetActive(true);
		}
	}

}
