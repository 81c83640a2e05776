/*
 * Models inventory items, each a class, a type string and a charge count. Switching on the class
 * turns an item into a display name, description, charge text and sprite; any class value outside
 * the enum throws InvalidOperationException. Static helpers list what some items can be used on:
 * building jobs for construction time, ordered by end time, and up to three avatar items for an
 * avatar item choice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using drataVio.core;
using drataVio.core.actions;
using Newtonsoft.Json;
using prefabs;
using scene;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace drataVio.models.types {
    public sealed class Inventory {

        public Item[] items;

        public const int UNITS_PER_RANK = 20;

        /// <summary>
        /// Kind of an item; it picks the i18n keys, the charge format and the sprite table.
        /// </summary>
        public enum Clazz {
            durationItem,
            production,
            resource,
            units,
            constructionTime,
            avatarItemChoice
        }

        [Serializable]
        public sealed class Item {
            public Clazz clazz;
            public string type;
            public int charges;

            public string GetName() {
                switch (clazz) {
                case Clazz.durationItem:
                    return Models.i18n.Get("shop_items_duration_title_" + type);
                case Clazz.production: {
                        var productionLocalized = Models.i18n.Get("quests.reward.production");

                        // The type "all" shows the production label alone; any other type appends
                        // its localized name after a colon.
                        if (type == "all") {
                            return productionLocalized;
                        }
                        return productionLocalized + ": " + Models.i18n.Get(type);
                    }
                case Clazz.resource:
                    return Models.i18n.Get(type);
                case Clazz.units:
                    return Models.i18n.Get(type);
                case Clazz.constructionTime:
                    return Models.i18n.Get("constructionTime");
                case Clazz.avatarItemChoice:
                    return Models.i18n.Get("avatarItemChoice");
                default:
                    throw new InvalidOperationException("clazz = " + clazz);
                }
            }

            public string GetDescription() {
                // Description keys use the class name, e.g. "inventory_classDescription_resource".
                return Models.i18n.Get("inventory_classDescription_" + clazz);
            }

            /// <summary>
            /// Charge text per class: counts as "1,234 x" with culture separators, construction
            /// time formatted as a time span, resources shortened by ShortNum, and units as a plain
            /// grouped number.
            /// </summary>
            public string GetCharges() {
                switch (clazz) {
                case Clazz.durationItem:
                case Clazz.production:
                case Clazz.avatarItemChoice:
                    return charges.ToString("N0") + " x";
                case Clazz.constructionTime:
                    return Utilities.FormatTime(charges);
                case Clazz.resource:
                    return Utilities.ShortNum(charges);
                case Clazz.units:
                    return charges.ToString("N0");
                default:
                    throw new InvalidOperationException("clazz = " + clazz);
                }
            }

            public Sprite GetSprite() {
                return GetSprite(clazz, type);
            }

            /// <summary>
            /// Each class reads its own sprite table; construction time and avatar choice ignore
            /// type and use fixed keys.
            /// </summary>
            private static Sprite GetSprite(Clazz clazz, string type) {
                switch (clazz) {
                case Clazz.durationItem:
                    return ResourceHolder.durationIconsNamed[type];
                case Clazz.production:
                    return ResourceHolder.productionsNamed[type];
                case Clazz.resource:
                    return ResourceHolder.resourcesNamed[type];
                case Clazz.units:
                    return ResourceHolder.questRewardsNamed[type];
                case Clazz.constructionTime:
                    return ResourceHolder.questRewardsNamed["constructionTime"];
                case Clazz.avatarItemChoice:
                    return ResourceHolder.questRewardsNamed["avatarItemChoice"];
                default:
                    throw new InvalidOperationException("clazz = " + clazz);
                }
            }

            public static Sprite GetAnimationSprite(Clazz clazz, string type) { return GetSprite(clazz, type); }
        }

        #region static methods
        /* get options for construction time */
        public static IEnumerable<Town.NextEntry> GetConstructionTimeOptions() {
            // Building jobs only, soonest end first, so the job closest to done leads the list.
            return Models.town.next.Values
                .Where(e => e.clazz == NextEntry.Clazz.building)
                .OrderBy(v => v.dtEnd);
        }

        /// <summary>
        /// Up to three avatar items for the slot named by type. Items of that slot are shuffled
        /// with a seed of userID plus the slot's hash code, then narrowed to those that can be
        /// awarded and match the user's current sex. Fewer than three come back when fewer qualify.
        /// </summary>
        public static IEnumerable<Constants.AvatarItem> GetAvatarItemChoiceOptions(string type) {
            var slot = Slot.ByName(type);
            var currentSex = Models.user.GetCurrentSex();
            return Models.con.avatarItems.Values
                .Where(v => v.slot == slot)
                .Shuffle(Models.user.userID + slot.GetHashCode()) // special shuffle for every user
                .Where(v => v.CanBeAwarded() && v.sex == currentSex)
                .Take(3);
        }
        #endregion
    }
}
