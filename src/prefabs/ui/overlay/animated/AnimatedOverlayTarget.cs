/*
 * Holds the HUD-style targets that overlay items fly to, reached through a static instance set in
 * Awake. OnEnable refreshes the rank icon, the coin and ware counts and the avatar from the user
 * and town models. Each ware count is red once it has reached its maximum. GetTargetComponents
 * maps a Waypoint.Target to the transform to fly to. For coin and wares it also returns the label
 * and the current model value that AnimatedOverlayItem counts up on.
 */
#region

using System;
using drataVio.core;
using drataVio.models;
using drataVio.models.types;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace prefabs.ui.overlay.animated
{
    public sealed class AnimatedOverlayTarget : MonoBehaviour
    {
        public RectTransform shop;
        public RectTransform building;

        [Header("Rank")]
        public RectTransform rank;
        public Image icon;

        [Header("Units")]
        public RectTransform offense;
        public RectTransform defense;

        [Header("Wares Targets")]
        public RectTransform coin;
        public RectTransform money;
        public RectTransform amber;
        public RectTransform iron;
        public RectTransform cloth;
        public RectTransform silver;

        [Header("Wares Values")]
        public Text coinText;
        public Text moneyText;
        public Text amberText;
        public Text ironText;
        public Text clothText;
        public Text silverText;

        [Header("Avatar")]
        public RectTransform avatar;
        public AvatarLogo avatarLogo;

        /// <summary>
        /// GetTargetComponents is static and reads this, so Awake must have run before any item
        /// flies.
        /// </summary>
        private static AnimatedOverlayTarget _instance;

        private void Awake()
        {
            _instance = this;
        }

        private void OnEnable()
        {
            User u = Models.user;
            Town t = Models.town;

            icon.sprite = Models.con.GetRankSprite(u.rank);
            coinText.text = Utilities.ShortNum(u.coin);
            moneyText.text = Utilities.ShortNum(t.wares.money);
            amberText.text = Utilities.ShortNum(t.wares.amber);
            clothText.text = Utilities.ShortNum(t.wares.cloth);
            ironText.text = Utilities.ShortNum(t.wares.iron);
            silverText.text = Utilities.ShortNum(t.wares.silver);

            // A ware at or above its maximum turns red. With money 1000 and a maximum of 1000, the
            // label is red.
            moneyText.color = t.wares.money < t.maxWares.money ? Color.white : Color.red;
            amberText.color = t.wares.amber < t.maxWares.amber ? Color.white : Color.red;
            clothText.color = t.wares.cloth < t.maxWares.cloth ? Color.white : Color.red;
            ironText.color = t.wares.iron < t.maxWares.iron ? Color.white : Color.red;
            silverText.color = t.wares.silver < t.maxWares.silver ? Color.white : Color.red;

            avatarLogo.SetData(Models.user.image);
        }

        public static Components GetTargetComponents(Waypoint.Target target)
        {
            User u = Models.user;
            Town t = Models.town;

            // Units share the offense transform with the offense target.
            switch (target)
            {
                case Waypoint.Target.shop:
                    return new Components(_instance.shop);
                case Waypoint.Target.rank:
                    return new Components(_instance.rank);
                case Waypoint.Target.offense:
                    return new Components(_instance.offense);
                case Waypoint.Target.defense:
                    return new Components(_instance.defense);
                case Waypoint.Target.units:
                    return new Components(_instance.offense);
                case Waypoint.Target.building:
                    return new Components(_instance.building);
                case Waypoint.Target.coin:
                    // Coin is read from the user, while the five wares are read from the town.
                    return new Components(_instance.coin, _instance.coinText, u.coin);
                case Waypoint.Target.money:
                    return new Components(_instance.money, _instance.moneyText, t.wares.money);
                case Waypoint.Target.amber:
                    return new Components(_instance.amber, _instance.amberText, t.wares.amber);
                case Waypoint.Target.cloth:
                    return new Components(_instance.cloth, _instance.clothText, t.wares.cloth);
                case Waypoint.Target.iron:
                    return new Components(_instance.iron, _instance.ironText, t.wares.iron);
                case Waypoint.Target.silver:
                    return new Components(_instance.silver, _instance.silverText, t.wares.silver);
                case Waypoint.Target.avatar:
                    return new Components(_instance.avatar);

                default:
                    // Every declared Target has a case, so this is reached only by a value outside
                    // those members.
                    throw new ArgumentOutOfRangeException("target", target, null);
            }
        }

        /// <summary>
        /// What an item needs to land. The one-argument constructor leaves text null and
        /// currentValue 0, and AnimatedOverlayItem checks text before counting.
        /// </summary>
        public sealed class Components
        {
            public readonly RectTransform transform;
            public readonly Text text;
            public readonly int currentValue;

            public Components(RectTransform transform)
            {
                this.transform = transform;
            }

            public Components(RectTransform transform, Text text, int currentValue)
            {
                this.transform = transform;
                this.text = text;
                this.currentValue = currentValue;
            }

            public void SetActive(bool b)
            {
                transform.SetActive(b);
            }
        }
    }
}
