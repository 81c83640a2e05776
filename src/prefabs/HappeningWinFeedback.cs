/*
 * Shows the player's own happening result. SetData builds a title line and a winner line in which
 * the coins are bold, the score is blue and the place fills its placeholder. It then shows the
 * coin amount, turns on one placement marker and activates the object. OnEnable plays the feedback
 * sound.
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
    public sealed class HappeningWinFeedback : AbstractFeedback<HappeningWinEvent>
    {
        public Text message;
        public Text amount;
        public GameObject first;
        public GameObject second;
        public GameObject third;
        public GameObject topten;

        private void OnEnable()
        {
            Sound.FEEDBACK.Play();
        }

        public override AbstractFeedback InitFromEvent(HappeningWinEvent e)
        {
            SetData(e.type, e.pos, e.coins, e.score);
            return this;
        }

        private void SetData(string type, int place, int coins, int score)
        {
            var title = Models.i18n.Get("happening.end") + " " + Models.i18n.Get("happening." + type + ".title");
            var winnerText = Models.i18n.Get("happening.winner.player", "coins", coins.ToString("N0").Bold(), 
                             "score", score.ToString("N0").Color(BraretiaColor.BLUE), "place", place.ToString("N0"));
            message.text = title + "\n" + winnerText;
            amount.text = coins.ToString("N0");
            // Positions 1 to 3 have their own markers, and any other position, such as 7, falls
            // back to the top-ten marker.
            if (place == 1)
                first.SetActive(true);
            else if (place == 2)
                second.SetActive(true);
            else if (place == 3)
                third.SetActive(true);
            else
                topten.SetActive(true);

            gameObject.SetActive(true);
        }
    }
}
