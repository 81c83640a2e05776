/*
 * Feedback for a UserHofEvent: shows a message and the coin amount, plays the victory sound, and
 * turns on one badge chosen by place.
 */
using drataVio;
using drataVio.core;
using drataVio.core.serverEvent;
using drataVio.models;
using scene;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    public class UserHofFeedback : AbstractFeedback<UserHofEvent>
    {
        public Text message;
        public Text amount;

        public GameObject first,second,third,topten;


        private void OnEnable()
        {
            Sound.VICTORY.Play();
        }

        public override AbstractFeedback InitFromEvent(UserHofEvent e)
        {
            SetData(e.place, e.coins, e.messageID);
            return this;
        }

        public void SetData(int place, int coins, string msg)
        {
            message.text = Models.i18n.Get(msg, "coins", coins);
            // N0 formats 12500 as "12,500" in an English culture, with no decimals.
            amount.text = coins.ToString("N0");

            if (place == 1)
            {
                first.SetActive(true);
            }
            else if (place == 2)
            {
                second.SetActive(true);

            }
            else if (place == 3)
            {
                third.SetActive(true);
            }
            else
            {
                // Any place other than 1 to 3, including 0 or negative values, shows the topten
                // badge.
                topten.SetActive(true);
            }
        }
    }
}
