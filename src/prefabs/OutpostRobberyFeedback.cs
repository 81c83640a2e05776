/*
 * Shows the outpost-robbery message with the outpost's localized title in blue.
 */
using drataVio.core;
using drataVio.core.serverEvent;
using drataVio.models;
using models;
using scene;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    public sealed class OutpostRobberyFeedback : AbstractFeedback<OutpostRobberyEvent>
    {
        public Text message;

        public override AbstractFeedback InitFromEvent(OutpostRobberyEvent e)
        {
            SetData(e);
            return this;
        }

        private void SetData(OutpostRobberyEvent e)
        {
            // The title key is outpost.title plus the ware type, for example outpost.title.silver,
            // and it fills the wareType placeholder.
            message.text = Models.i18n.Get("outpostRobbery.feedback.text",
                "wareType", Models.i18n.Get("outpost.title."+e.wareType).Color(BraretiaColor.BLUE));
        }
    }
}
