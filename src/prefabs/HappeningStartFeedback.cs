/*
 * Announces a started happening. SetData writes a bold start line, then the description found
 * under "happening." + type + ".description", then the end time converted to local time in "g"
 * format and colored blue, and then activates the object. OnEnable plays the feedback sound.
 */
using drataVio;
using drataVio.core.serverEvent;
using drataVio.models;
using models;
using scene.audio;
using UnityEngine.UI;
using UnityEngine;

namespace prefabs
{
    public sealed class HappeningStartFeedback : AbstractFeedback<HappeningStartEvent>
    {
        public Text message;

        private void OnEnable()
        {
            Sound.FEEDBACK.Play();
        }

        public override AbstractFeedback InitFromEvent(HappeningStartEvent e)
        {
            SetData(e.type, e.dtEnd);
            return this;
        }

        private void SetData(string type, System.DateTime dtEnd)
        {
            message.text = Models.i18n.Get("happening.started").Bold() + "\n"
                         + Models.i18n.Get("happening." + type + ".description") + " "
                         + Models.i18n.Get("happening.end") + " " + dtEnd.ToLocalTime().ToString("g").Color(BraretiaColor.BLUE);
            gameObject.SetActive(true);
        }
    }
}
