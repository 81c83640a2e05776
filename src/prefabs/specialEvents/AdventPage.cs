/*
 * Fullscreen advent calendar window. SetData colours each door from the event's status map, keyed
 * by the door's day. A door click runs ClaimAdventCalendarReward, and its result callback opens
 * the reward panel. The panel's icon and title come from a switch on the reward's clazz. Any
 * exception there, such as an unsupported clazz, a non-numeric avatar id or a missing key, is
 * logged and replaced by an empty sprite or empty text. Clicking the reward layer hides the whole
 * window.
 */
using System;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using scene;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.specialEvents
{
    public class AdventPage : FullscreenWindow
    {
        [Header("Doors")]
        public AdventDoor[] doors;
        
        [Header("Rewards")]
        public GameObject rewardContainer;
        public Text rewardTitle;
        public Image rewardIcon;
        public Text rewardAmount;
        
        public void SetData(User.AdventCalendarEvent e)
        {
            foreach (AdventDoor door in doors)
            {
                // The door's day is used as the key into the event's doors map.
                User.AdventCalendarEvent.DoorStatus status = e.doors[door.day];
                door.SetStatus(status);
            }
        }

        public void OnDoorClick(AdventDoor door)
        {
            Sound.BUTTON.Play();

            // ShowReward runs only from the action's result callback, after the claim returns.
            new ClaimAdventCalendarReward(new ActionButton(door.button), door.day).Run(result => ShowReward(result.reward));
        }

        public void OnRewardLayerClick()
        {
            Sound.BUTTON.Play();
            Hide();
        }

        public void ShowReward(ClaimAdventCalendarReward.AdventCalenderReward reward)
        {
            rewardIcon.sprite = GetRewardSprite(reward);
            rewardTitle.text = GetRewardText(reward);
            // For example, an amount of 3 shows "x 3".
            rewardAmount.text = "x " + reward.amount;
            rewardContainer.SetActive(true);
        }

        private Sprite GetRewardSprite(ClaimAdventCalendarReward.AdventCalenderReward reward)
        {
            // Catches every exception type, so the reward panel still opens when a lookup fails.
            try
            {
                return DoGetRewardSprite(reward.clazz, reward.type);
            }
            catch (Exception e)
            {
                Debug.LogError("DoGetRewardSprite(" + reward.clazz + ", " + reward.type + ") failed (" + e.Message + ")");
                return ResourceHolder.emptySprite;
            }
        }

        private string GetRewardText(ClaimAdventCalendarReward.AdventCalenderReward reward)
        {
            try
            {
                return DoGetRewardText(reward.clazz, reward.type);
            }
            catch (Exception e)
            {
                Debug.LogError("DoGetRewardText(" + reward.clazz + ", " + reward.type + ") failed (" + e.Message + ")");
                return string.Empty;
            }
        }

        private Sprite DoGetRewardSprite(string clazz, string type)
        {
            switch (clazz)
            {
                // For avatar items, type holds a numeric id. Text that is not a number throws, and
                // GetRewardSprite catches it.
                case "avatarItem": return ResourceHolder.avatarIconsNamed[int.Parse(type)];
                case "booster": return ResourceHolder.boosterIconsNamed[type];
                case "durationItem": return ResourceHolder.durationIconsNamed[type];
                // Production and resource rewards ignore type here and always use the "all" and
                // "coin" sprites.
                case "production": return ResourceHolder.productionsNamed["all"];
                case "resource": return ResourceHolder.resourcesNamed["coin"];
                default: throw new ArgumentException("clazz " + clazz + " not supported");
            }
        }
        
        private string DoGetRewardText(string clazz, string type)
        {
            switch (clazz)
            {
                case "avatarItem": return Models.con.avatarItems[int.Parse(type)].name;
                case "booster": return Models.i18n.Get("booster_" + type + "_title");
                case "durationItem": return Models.i18n.Get("shop_items_duration_title_" + type);
                case "production": return Models.i18n.Get("quests.reward.production");
                // Unlike the sprite lookup, resource text is built from type.
                case "resource": return Models.i18n.Get("resource_" + type + "_title");
                default: throw new ArgumentException("clazz " + clazz + " not supported");
            }
        }
    }
}
