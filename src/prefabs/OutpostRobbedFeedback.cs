/*
 * Shows the outpost-robbed message with the lost ware and amount in red.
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
    public sealed class OutpostRobbedFeedback : AbstractFeedback<OutpostRobbedEvent>
    {
        public Text message;

        public override AbstractFeedback InitFromEvent(OutpostRobbedEvent e)
        {
            SetData(e);
            return this;
        }

        private void SetData(OutpostRobbedEvent e)
        {
            // With wareType iron and amount 5, the inner key is outpost.tradeWare.iron with num
            // "5", and its text fills the wareType placeholder.
            message.text = Models.i18n.Get("outpostRobbed.feedback.text",
                "wareType", Models.i18n.Get("outpost.tradeWare."+e.wareType, "num", e.amount+"").Color(BraretiaColor.RED));
        }
    }
}
