/*
 * Feedback for an outpost assignment event. It shows a localized text and the icon for the event's
 * ware type, and wires the button to open the outposts page for that ware and then call
 * Feedback.Next.
 */
using drataVio.core.serverEvent;
using drataVio.models;
using prefabs;
using scene;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace drataVio.tutorial
{
	public class OutpostAssignedFeedback : AbstractFeedback<OutpostAssignedEvent>
	{
		public Text text;
		public Button button;
		public Image image;

	    public Sprite amberSprite;
	    public Sprite ironSprite;
	    public Sprite clothSprite;
	    public Sprite silverSprite;

        public override AbstractFeedback InitFromEvent(OutpostAssignedEvent evt)
		{
			text.text = Models.i18n.Get("feedback.oupostAssigned");
			image.sprite = GetSprite(evt.wareType);
		    // Clears listeners added at runtime for an earlier event so one click does not run
		    // several handlers; listeners set in the inspector stay.
		    button.onClick.RemoveAllListeners();
		    button.onClick.AddListener(() =>
		    {
				Fullscreen.Show<OutpostsPageController>(e => e.SetType(evt.wareType));
				prefabs.Feedback.Next();
			});
			return this;
		}

		private Sprite GetSprite(string wareType)
		{
			switch (wareType)
			{
				case "amber": return amberSprite;
				case "iron": return ironSprite;
				case "cloth": return clothSprite;
				case "silver": return silverSprite;
				// Any other ware type, null included, shows the empty sprite.
				default: return ResourceHolder.emptySprite;
			}
		}
	}
}
