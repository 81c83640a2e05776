/*
 * Fills and activates a notice that a timed shop item has run out, using the item type to look up
 * its localized name and icon.
 */
using drataVio.core;
using drataVio.core.serverEvent;
using drataVio.models;
using scene;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
	public sealed class DurationItemExpiredFeedback : AbstractFeedback<DurationItemExpiredEvent>
	{
		public Image itemIcon;
		public Text titleText;
		public Text textText;

		private void OnEnable()
		{
			Sound.FEEDBACK.Play();
		}

		public override AbstractFeedback InitFromEvent(DurationItemExpiredEvent e)
		{
			SetData(e.type, e.dtEnd);
			return this;
		}

		private void SetData(string type, System.DateTime dtEnd)
		{
			titleText.text = Models.i18n.Get("durationItemExpired.header", 
				"type", Models.i18n.Get("shop_items_duration_title_" + type).Bold());
			// The end time is converted to local time before being formatted as natural text.
			textText.text = Models.i18n.Get("durationItemExpired.message",
				"dtEnd", Utilities.GetNaturalTime(dtEnd.ToLocalTime(), false));
			itemIcon.sprite = ResourceHolder.durationIconsNamed[type];

			gameObject.SetActive(true);
		}
	}
}
