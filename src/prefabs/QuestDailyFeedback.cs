/*
 * Feedback for a new daily quest: shows its icon, a header built from its title, and the time left
 * until it ends, and plays the message sound on enable.
 */
using drataVio;
using drataVio.core;
using drataVio.core.serverEvent;
using drataVio.models;
using static drataVio.models.User;
using scene;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;
using Quest = drataVio.models.Constants.Quest;

namespace prefabs
{
    public sealed class QuestDailyFeedback : AbstractFeedback<QuestDailyEvent>
    {
        public Image icon;
        public Text iconTimerText;

        public Text header;
        public Text description;
        public Text rewardText;
        public Text rewardSpacer;
        public Image rewardIcon;

        private void OnEnable()
        {
            Sound.NEW_MESSAGE.Play();
        }

        public override AbstractFeedback InitFromEvent(QuestDailyEvent e)
        {
            SetData(e.quest);
            return this;
        }

        private void SetData(UserQuest quest)
        {
            var con = quest.GetCon();
            icon.sprite = con.GetIcon();
            header.text = Models.i18n.Get("newQuest_name", "name", con.GetTitle());
            // Needs dtEnd set. The value is seconds from server time to the end: an end two hours
            // ahead gives 7200, and a past end gives a negative value that is passed on as is.
            iconTimerText.text = Utilities.FormatTime((quest.dtEnd.Value - App.ServerNow).TotalSeconds);
        }
    }
}
