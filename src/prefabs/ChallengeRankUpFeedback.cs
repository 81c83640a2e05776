/*
 * Fills and activates a rank-up popup from the event's new rank, with localized title and bonus
 * text.
 */
using drataVio.core.serverEvent;
using drataVio.models;
using models;
using UnityEngine;
using UnityEngine.UI;
using scene;
using scene.audio;

namespace prefabs
{
	public sealed class ChallengeRankUpFeedback : AbstractFeedback<ChallengeRankUpEvent>
	{
		public Image rankIcon;
		public Text rankText;
		public Text titleText;
		public Text bonusText;

		private void OnEnable()
		{
			Sound.FEEDBACK.Play();
		}

		public override AbstractFeedback InitFromEvent(ChallengeRankUpEvent e)
		{
			SetData(e.newRank);
			return this;
		}

		private void SetData(int newRank)
		{
			titleText.text = Models.i18n.Get("challenge.rankUp");
			bonusText.text = Models.i18n.Get("challenge.rankBonus", "bonus", newRank);
			rankText.text = newRank.ToString();
			// Icons are keyed by rank rounded down to a multiple of ten, e.g. rank 27 uses the
			// icon for 20.
			rankIcon.sprite = ResourceHolder.challengeRanksNamed[newRank - newRank % 10];

			gameObject.SetActive(true);
		}
	}
}
