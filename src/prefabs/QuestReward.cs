/*
 * Fills a quest's reward panel from the reward in the quest's definition. The caption and claim
 * button follow the quest's completed flag, the icon comes from Content.GetRewardSprite by reward
 * class and type, and the amount text is formatted per class.
 */
using drataVio.core;
using drataVio.models;
using static drataVio.models.Constants;
using static drataVio.models.User;
using prefabs.ui.overlay.animated;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    public class QuestReward : MonoBehaviour
    {
        public Image icon;
        public Text caption;
        public Text amount;
        public Button claimButton;

        public void SetData(UserQuest quest)
        {
            var reward = quest.GetCon().reward;

            // Caption and button both follow completed, so an unfinished quest shows the plain
            // caption with the claim button hidden.
            SetCaption(quest.completed);
            SetButton(quest.completed);
            SetIcon(Content.GetRewardSprite(reward.clazz, reward.type));
            SetAmount(reward);
        }

        private void SetCaption(bool questCompleted)
        {
            caption.text = questCompleted ? Models.i18n.Get("questReward.claim") : Models.i18n.Get("questReward.caption");
        }

        private void SetAmount(Quest.QuestReward reward)
        {
            amount.text = GetAmountText(reward);
        }

        private string GetAmountText(Quest.QuestReward reward)
        {
            // For amount 1500 in an English culture: "booster" gives "1,500 x", "building" gives
            // "+ 1,500" and "units" gives "1,500". "constructionTime" is shown as a formatted
            // duration, "resource" uses ShortNum's short form, and "decoration" shows no text.
            switch (reward.clazz)
            {
                case "booster":
                case "production":
                case "durationItem":
                case "bikeItemChoice":
                case "avatarItemChoice":
                    return reward.amount.ToString("N0") + " x";

                case "constructionTime":
                    return Utilities.FormatTime(reward.amount);

                case "resource":
                    return Utilities.ShortNum(reward.amount, false);

                case "units":
                    return reward.amount.ToString("N0");

                case "decoration":
                    return string.Empty;

                case "building":
                case "other":
                case "virtual":
                    return "+ " + reward.amount.ToString("N0");

                // Unlisted classes log a warning naming the class and type, then use the plain
                // grouped number.
                default:
                    Debug.LogWarning("reward clazz = " + reward.clazz + ", type = " + reward.type + " using fallback format");
                    return reward.amount.ToString("N0");
            }
        }

        private void SetIcon(Sprite sprite)
        {
            icon.sprite = sprite;
        }

        private void SetButton(bool enabled)
        {
            claimButton.SetActive(enabled);
        }
    }
}
