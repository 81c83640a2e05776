/*
 * Maps inventory items and rewards to the Target a flying overlay item lands on. Resource
 * inventory items use their ware key parsed as a Target name. Rewards choose a target from their
 * clazz string, with coin and defensive boosters handled separately. Any class not listed throws
 * InvalidOperationException.
 */
using System;
using drataVio.models.types;

namespace prefabs.ui.overlay.animated
{
    public static class Waypoint
    {
        /// <summary>
        /// The ware members must match the ware keys exactly for the Enum.Parse in
        /// TargetByInventory.
        /// </summary>
        public enum Target
        {
            shop,
            rank,
            offense,
            defense,
            units,
            building,
            coin,
            money,
            amber,
            cloth,
            iron,
            silver,
            avatar,
        }

        public static Target TargetByInventory(Inventory.Clazz clazz, string type)
        {
            switch (clazz)
            {
                case Inventory.Clazz.durationItem:
                    return Target.shop;

                case Inventory.Clazz.resource:
                    // Enum.Parse is case-sensitive and throws for a key that names no member;
                    // "iron" gives Target.iron.
                    return (Target) Enum.Parse(typeof (Target), type);

                case Inventory.Clazz.units:
                    return Target.units;

                case Inventory.Clazz.constructionTime:
                    return Target.building;

                case Inventory.Clazz.avatarItemChoice:
                    return Target.avatar;

                default:
                    throw new InvalidOperationException("TargetByInventory - clazz = " + clazz);
            }
        }

        public static Target TargetByReward(string clazz, string type)
        {
            switch (clazz)
            {
                case "resource":
                    // Coin flies to the coin counter, and every other resource reward flies to the
                    // shop.
                    if(type == "coin")
                    {
                        return Target.coin;
                    }else
                    {
                        return Target.shop;
                    }

                case "production":
                case "units":
                case "durationItem":
                case "avatarItemChoice":
                case "constructionTime":
                case "decoration":
                    return Target.shop;

                case "booster":
                    // Only the two defensive boosters go to defense; every other booster goes to
                    // offense.
                    if(type == "powerDefensive" || type == "healthDefensive")
                    {
                        return Target.defense;
                    } else
                    {
                        return Target.offense;
                    }

                case "building":
                    return Target.building;

                case "other":
                    return Target.rank;

                default:
                    throw new InvalidOperationException("TargetByReward - clazz = " + clazz);
            }
        }
    }
}
