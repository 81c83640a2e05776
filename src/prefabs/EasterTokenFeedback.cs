/*
 * Fills and activates an easter token popup telling how many eggs the event brought and how many
 * the user still needs, picking singular or plural wording.
 */
using drataVio.core;
using drataVio.core.serverEvent;
using drataVio.models;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
	public class EasterTokenFeedback : AbstractFeedback<EasterTokenEvent>
	{
		public Text text;

		private EasterTokenEvent _event;

		private void OnEnable()
		{
			Sound.FEEDBACK.Play();
		}
		
		public override AbstractFeedback InitFromEvent(EasterTokenEvent e)
		{
			Init(e);
			return this;
		}

		private void Init(EasterTokenEvent e)
		{
			_event = e;
			text.text = Models.i18n.Get("easterEvent.text", 
				"title", Models.i18n.Get("easterEvent.title").Bold(),
				"eggs", GetEggsText(_event.easterEggs, EggsType.ARTICLE),
				"needed", GetNeededText());

			gameObject.SetActive(true);
		}

		private string GetNeededText()
		{
			// Remaining eggs from the user's event state, e.g. 10 needed and 7 held gives 3; zero
			// or less shows the ready text.
			var eggsNeeded = Models.user.easterEvent.eggsNeeded - Models.user.easterEvent.eggs;
			return (eggsNeeded > 0)
				? Models.i18n.Get("easterEvent.needed", "needed", GetEggsText(eggsNeeded, EggsType.NUMBER))
				: Models.i18n.Get("easterEvent.ready");
		}

		private string GetEggsText(int num, EggsType starsType)
		{
			// Exactly one egg takes a singular key (article or number form); any other count,
			// including zero, takes the plural with the number.
			if (num == 1)
			{
				return Models.i18n.Get((starsType == EggsType.ARTICLE) ? "easterEvent.token.article" : "easterEvent.token.number.sg");
			}

			return Models.i18n.Get("easterEvent.token.number.pl", "num", num);
		}

		private enum EggsType
		{
			ARTICLE,
			NUMBER
		}
	}
}
