/*
 * Builds what the animated overlay shows: a caption, a description and one AnimatedItem per thing
 * that flies to a HUD target. There are three factories: one for consumed inventory items, one for
 * quest rewards and one for daily rewards. The two reward paths turn the reward's clazz string
 * into a localized description and a sprite through matching switches. Each AnimatedItem resolves
 * its own target through Waypoint. All fields are readonly and set once at construction.
 */
#region

using System.Collections.Generic;
using System.Linq;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using static drataVio.models.Constants;
using drataVio.models.types;
using scene;
using UnityEngine;

#endregion

namespace prefabs.ui.overlay.animated
{
    // @formatter:off
    public sealed class Content
    {
        public readonly string caption;
        public readonly string description;
        public readonly AnimatedItem[] animatedItems;


        private Content(string caption, string description, AnimatedItem[] animatedItems)
        {
            this.caption = caption;
            this.description = description;
            this.animatedItems = animatedItems;
        }


        public static Content For(ConsumeInventoryItem.Result consumed)
        {
            // The capacity equals the received count, but the list can end up shorter because zero
            // amounts are skipped.
            List<AnimatedItem> list = new List<AnimatedItem>(consumed.received.Count);

            // Sorting by position in WareTypes.ALL keeps wares in a fixed order. Array.IndexOf
            // returns -1 for keys not in ALL, so those sort first, and OrderBy keeps their
            // original relative order.
            foreach (KeyValuePair<string, int> pair in consumed.received.OrderBy(pair => System.Array.IndexOf(WareTypes.ALL, pair.Key)))
            {
                // Only show items that have an amount of > 0
                if (pair.Value <= 0) continue;

                // Each entry pairs the consumed item with one received ware key and its amount.
                list.Add(new AnimatedItem(consumed.item, pair.Key, pair.Value));
            }

            // The caption takes the item's name as its "item" argument, and the item's own
            // description becomes the overlay description.
            return new Content(Models.i18n.Get("animatedOverview_inventory_caption", "item", consumed.item.GetName()), consumed.item.GetDescription(), list.ToArray());
        }

        public static Content For(Constants.Quest.QuestReward reward)
        {
            return new Content(
                Models.i18n.Get("animatedOverview_reward_caption"),
                GetDescriptionItemAdded(reward.clazz, reward.type),
                new[]
                {
                    new AnimatedItem(reward)
                });
        }

        public static Content For(ClaimDailyReward.DailyReward reward)
        {
            return new Content(
                Models.i18n.Get("animatedOverview_reward_caption"),
                GetDescriptionItemAdded(reward.clazz, reward.type),
                new[]
                {
                    new AnimatedItem(reward)
                });
        }

        /// <summary>
        /// Returns the localized line shown under the caption. Several classes add a second "now in
        /// inventory" line. An unknown clazz logs a warning and returns an empty string, so the
        /// overlay still opens.
        /// </summary>
        private static string GetDescriptionItemAdded(string clazz, string type)
        {
            switch (clazz)
            {
                case "other":
                    return Models.i18n.Get(type);
                case "resource":
                    string text = Models.i18n.Get(type);
                    // Coin is the one resource that gets no "now in inventory" line.
                    if (type != "coin")
                    {
                        text += "\n" + Models.i18n.Get("nowInInventory");
                    }
                    return text;
                case "units":
                    return Models.i18n.Get(type) + "\n" + Models.i18n.Get("nowInInventory");
                case "production":
                    return Models.i18n.Get("quests.reward.production") + "\n" + Models.i18n.Get("nowInInventory");
                case "booster":
                    return Models.i18n.Get("booster_" + type + "_title");
                case "building":
                    // Buildings show their name followed by " + 1".
                    return Models.i18n.Get("building." + type + ".name") + " + 1";
                case "durationItem":
                    return Models.i18n.Get("shop_items_duration_title_" + type) + "\n" + Models.i18n.Get("nowInInventory");
                case "decoration":
                    // Decorations combine a general label with the decoration's own name key.
                    return Models.i18n.Get("buildDecorations") + ": " + Models.i18n.Get("townDecoration_" + type + "_name");
                case "constructionTime":
                    return Models.i18n.Get("constructionTime") + "\n" + Models.i18n.Get("nowInInventory");
                case "avatarItemChoice":
                    return Models.i18n.Get("avatarItemChoice") + "\n" + Models.i18n.Get("nowInInventory");
                default:
                    Debug.LogWarning("GetDescriptionItemAdded(" + clazz + ", " + type + ") not supported");
                    return string.Empty;
            }
        }

        /// <summary>
        /// Picks the sprite for a reward class from the ResourceHolder tables. Units, boosters and
        /// other rewards share the quest reward table. An unknown clazz logs a warning and falls
        /// back to emptySprite.
        /// </summary>
        public static Sprite GetRewardSprite(string clazz, string type)
        {
            switch (clazz)
            {
                case "resource":
                    return ResourceHolder.resourcesNamed[type];
                case "production":
                    return ResourceHolder.productionsNamed[type];
                case "units":
                case "booster":
                case "other":
                    return ResourceHolder.questRewardsNamed[type];
                case "durationItem":
                    return ResourceHolder.durationIconsNamed[type];
                case "decoration":
                    // Decoration sprites live in the quest reward table under a "deco_" prefix.
                    return ResourceHolder.questRewardsNamed["deco_" + type];
                case "constructionTime":
                    return ResourceHolder.questRewardsNamed["constructionTime"];
                case "avatarItemChoice":
                    return ResourceHolder.questRewardsNamed["avatarItemChoice"];
                default:
                    Debug.LogWarning("GetRewardSprite(" + clazz + ", " + type + ") not supported");
                    return ResourceHolder.emptySprite;
            }
        }

        /// <summary>
        /// One flying icon. Clazz selects the number format in AnimatedOverlayItem, target sets
        /// where it flies, and charges is the value it counts up to.
        /// </summary>
        public sealed class AnimatedItem
        {
            public readonly string clazz;
            public readonly string type;
            public readonly Waypoint.Target target;
            public readonly Sprite sprite;
            public readonly int charges;

            public AnimatedItem(Inventory.Item item, string key, int value)
            {
                // Production items are animated as resources, so their target and sprite come from
                // the resource branches keyed by the ware.
                Inventory.Clazz animClazz = item.clazz == Inventory.Clazz.production ? Inventory.Clazz.resource : item.clazz;
                // The enum name becomes the clazz string, e.g. "resource", which is what the
                // formatter switch matches on.
                clazz = animClazz.ToString();
                // Type comes from the item, while target and sprite come from the received ware
                // key.
                type = item.type;
                target = Waypoint.TargetByInventory(animClazz, key);
                sprite = Inventory.Item.GetAnimationSprite(animClazz, key);
                charges = value;
            }

            public AnimatedItem(Constants.Quest.QuestReward reward)
            {
                clazz = reward.clazz;
                type = reward.type;
                target = Waypoint.TargetByReward(clazz, type);
                sprite = GetRewardSprite(clazz, type);
                // The reward amount is cast to int to serve as the count shown and animated.
                charges = (int) reward.amount;
            }

            public AnimatedItem(ClaimDailyReward.DailyReward reward)
            {
                clazz = reward.clazz;
                type = reward.type;
                target = Waypoint.TargetByReward(clazz, type);
                sprite = GetRewardSprite(clazz, type);
                charges = (int) reward.amount;
            }
        }
    }
    // @formatter:on
}
