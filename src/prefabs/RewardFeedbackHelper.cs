/*
 * Turns a special-event reward, given as a class, a type string and a count, into an icon and a
 * localized text. The public methods wrap private builders and catch any exception. They log the
 * arguments and fall back to the empty sprite or an empty string, so bad reward data gives a blank
 * entry instead of an exception. Text keys start with the event type prefix.
 */
using drataVio.models;
using drataVio.models.types;
using SpecialEventReward = drataVio.models.types.SpecialEventReward;
using models;
using scene;
using UnityEngine;

namespace prefabs
{
    public static class RewardFeedbackHelper
    {
        public static Sprite GetSprite(SpecialEventReward.Clazz clazz, string type)
        {
            try
            {
                return DoGetSprite(clazz, type);
            }
            catch (System.Exception x)
            {
                Debug.LogError("GetSprite("+ clazz + ", " + type + ") failed (" + x.Message + ")");
                return ResourceHolder.emptySprite;
            }
        }

        public static string GetText(string eventType, SpecialEventReward.Clazz clazz, string type, int num)
        {
            try
            {
                return DoGetText(eventType, clazz, type, num);
            }
            catch (System.Exception x)
            {
                Debug.LogError("GetText(" + eventType +", " + clazz + ", " + type + ", " + num + ") failed (" + x.Message + ")");
                return string.Empty;
            }
        }

        private static Sprite DoGetSprite(SpecialEventReward.Clazz clazz, string type)
        {
            switch (clazz)
            {
                case SpecialEventReward.Clazz.avatar:
                    // Avatar and decoration types are numeric strings: "12" indexes by 12, while
                    // "abc" throws FormatException, which GetSprite catches.
                    return ResourceHolder.avatarIconsNamed[int.Parse(type)];
                case SpecialEventReward.Clazz.booster:
                    return ResourceHolder.boosterIconsNamed[type];
                case SpecialEventReward.Clazz.coins:
                    // Coins ignore type and always use the coin icon.
                    return ResourceHolder.resourcesNamed["coin"];
                case SpecialEventReward.Clazz.decoration:
                    return ResourceHolder.townDecorationsNamed[int.Parse(type)];
                case SpecialEventReward.Clazz.duration:
                    return ResourceHolder.durationIconsNamed[type];
                default:
                    // Unlisted classes throw here, and the wrapper turns that into the empty
                    // sprite.
                    throw new System.ArgumentException("clazz = " + clazz + " not supported"); ;
            }
        }

        private static string DoGetText(string eventType, SpecialEventReward.Clazz clazz, string type, int num)
        {
            switch (clazz)
            {
                case SpecialEventReward.Clazz.avatar:
                    return Models.i18n.Get(eventType + ".reward.avatar",
                        "name", Models.con.avatarItems[int.Parse(type)].name.Color(BraretiaColor.BLUE), 
                        "hint", Models.i18n.Get(eventType + ".reward.avatar.hint").Size(24).Italic());
                case SpecialEventReward.Clazz.booster:
                    // With eventType xmasEvent, type x and num 1500, the key is
                    // xmasEvent.reward.booster and the name comes from booster_x_title. Under an
                    // English culture num reads "1,500", because N0 adds group separators and no
                    // decimals.
                    return Models.i18n.Get(eventType + ".reward.booster", "name", Models.i18n.Get("booster_" + type + "_title").Color(BraretiaColor.BLUE), "num", num.ToString("N0"));
                case SpecialEventReward.Clazz.coins:
                    return Models.i18n.Get(eventType + ".reward.coins", "num", num.ToString("N0"));
                case SpecialEventReward.Clazz.decoration:
                    // Decoration text uses neither type nor num; its details and hint come from
                    // fixed keys under the prefix.
                    return Models.i18n.Get(eventType + ".reward.decoration",
                        "reward", Models.i18n.Get(eventType + ".reward.decoration.details").Color(BraretiaColor.BLUE),
                        "hint", Models.i18n.Get(eventType + ".reward.decoration.hint").Size(28).Color(BraretiaColor.GOLD));
                case SpecialEventReward.Clazz.duration:
                    return Models.i18n.Get(eventType + ".reward.duration", "name", Models.i18n.Get("shop_items_duration_title_" + type).Color(BraretiaColor.BLUE));
                default:
                    throw new System.ArgumentException("clazz = " + clazz + " not supported"); ;
            }
        }
    }
}
