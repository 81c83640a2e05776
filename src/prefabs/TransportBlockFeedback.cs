/*
 * Feedback for a transport block: shows the outpost-robbery message text, with the ware's outpost
 * title in blue filling the wareType placeholder. It plays no sound of its own.
 */
using drataVio.core;
using drataVio.core.serverEvent;
using drataVio.models;
using models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    public sealed class TransportBlockFeedback : AbstractFeedback<TransportBlockEvent>
    {
        public Text message;

        public override AbstractFeedback InitFromEvent(TransportBlockEvent e)
        {
            SetData(e);
            return this;
        }

        private void SetData(TransportBlockEvent e)
        {
            message.text = Models.i18n.Get("outpostRobbery.feedback.text",
                "wareType", Models.i18n.Get("outpost.title."+e.wareType).Color(BraretiaColor.BLUE));
        }
    }
}
