/*
 * Announces the end of a happening. SetData sets the winner logo and builds a three-line message:
 * the end title for the type, the winner's name in bold green with the points in blue, and the
 * ranking end time. That time is read from Models.all.happening.dtEnd, not from the event, and
 * shown in local time in the short "g" format.
 */
using drataVio;
using drataVio.core.serverEvent;
using drataVio.models;
using drataVio.models.profiles;
using models;
using scene.audio;
using UnityEngine.UI;
using UnityEngine;

namespace prefabs
{
    public sealed class HappeningEndFeedback : AbstractFeedback<HappeningEndEvent>
    {
        public Logo winnerLogo;
        public Text message;

        private void OnEnable()
        {
            Sound.FEEDBACK.Play();
        }

        public override AbstractFeedback InitFromEvent(HappeningEndEvent e)
        {
            SetData(e.type, e.winner, e.winnerScore);
            return this;
        }

        private void SetData(string type, IUserProfile winner, int winnerScore)
        {
            winnerLogo.SetData(winner, true);

            message.text = Models.i18n.Get("happening.end") + " " + Models.i18n.Get("happening." + type + ".title") + "\n"
                        + Models.i18n.Get("happening.winner", "winner", winner.name.Bold().Color(BraretiaColor.GREEN), 
                          "points", winnerScore.ToString("N0").Color(BraretiaColor.BLUE)) + "\n" 
                        + Models.i18n.Get("happening.ranking", "end", Models.all.happening.dtEnd.ToLocalTime().ToString("g").Color(BraretiaColor.BLUE));
            gameObject.SetActive(true);
        }
    }
}
