/*
 * Fills an achievement popup from an AchievementEvent, reading icon, texts, coin reward and score
 * for the achievement's current stage, and plays the feedback sound when enabled.
 */
using drataVio.core;
using UnityEngine;
using UnityEngine.UI;
using drataVio.core.serverEvent;
using drataVio.models;
using drataVio.models.types;
using scene.audio;

namespace prefabs
{
	public sealed class AchievementFeedback : AbstractFeedback<AchievementEvent>
	{
		public Image icon;
		public Text header;
		public Text description;
		public Text coins;
		public Text points;
		public Image coinsIcon;

		private void OnEnable()
		{
			Sound.FEEDBACK.Play();
		}

		public override AbstractFeedback InitFromEvent(AchievementEvent e)
		{
			SetData(e.achievement);
			return this;
		}

		private void SetData(Achievement acv)
		{
			var con = acv.GetCon();
			var reward = con.GetReward(acv.stage);
			var scoreText = con.GetScoreText(acv.stage);

			icon.sprite = con.GetIcon();
			header.text = con.GetTitle(acv.stage);
			description.text = con.GetDescription(acv.stage);

			// Coin icon and amount are hidden when the stage gives no coin reward; the score line
			// is likewise hidden when its score is zero or less.
			coinsIcon.SetActive(reward > 0);
			coins.SetActive(reward > 0);
			coins.text = reward.ToString("N0");

			points.SetActive(con.GetScore(acv.stage) > 0);
			points.text = scoreText;
		}
	}
}
