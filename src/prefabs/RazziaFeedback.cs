/*
 * Feedback for a transport razzia. It marks the ware's transport on the map with a razzia
 * incident, shows the loss in red, and activates itself so the feedback sound plays.
 */
using drataVio.core.serverEvent;
using drataVio.models;
using models;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    public class RazziaFeedback : AbstractFeedback<TransportRazziaEvent>
    {
        public Text text;

        private void OnEnable()
        {
            Sound.FEEDBACK.Play();
        }

        public override AbstractFeedback InitFromEvent(TransportRazziaEvent e)
        {
            SetData(e.wareType, e.amount);
            return this;
        }

        private void SetData(string wareType, int amount)
        {
            Models.map.transports[wareType].SetPoliceIncident("razzia");
            // The loss text, for example outpost.tradeWare.amber with num set to the amount, fills
            // the loss placeholder.
            text.text = Models.i18n.Get("feedback.message.razzia",
                "loss", Models.i18n.Get("outpost.tradeWare."+wareType, "num", amount).Color(BraretiaColor.RED));
            gameObject.SetActive(true);
        }
    }
}
