/*
 * Shows a group hall-of-fame reward popup. InitFromEvent passes place, coins and message key to
 * SetData, which fills the localized message and the coin amount and turns on one placement
 * marker. OnEnable plays the victory sound whenever the object becomes active.
 */
using drataVio.core.serverEvent;
using drataVio.models;
using scene.audio;
using UnityEngine.UI;
using UnityEngine;

namespace prefabs
{
    public sealed class GroupHofFeedback : AbstractFeedback<GroupHofEvent>
    {
        public Text message;
        public Text amount;
        public GameObject first;
        public GameObject second;
        public GameObject third;
        public GameObject topten;

        private void OnEnable()
        {
            Sound.VICTORY.Play();
        }

        public override AbstractFeedback InitFromEvent(GroupHofEvent e)
        {
            SetData(e.place, e.coins, e.messageID);
            return this;
        }

        private void SetData(int place, int coins, string msg)
        {
            message.text = Models.i18n.Get(msg, "coins", coins);
            amount.text = coins.ToString("N0");
            // Places 1 to 3 each get their own marker, and any other value, such as 0 or 8, shows
            // the top-ten marker. Markers are only ever turned on here.
            if (place == 1)
                first.SetActive(true);
            else if (place == 2)
                second.SetActive(true);
            else if (place == 3)
                third.SetActive(true);
            else
                topten.SetActive(true);
        }
    }
}
