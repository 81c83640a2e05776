/*
 * Premium shop page that holds two item kinds in one container: duration items are added first,
 * then premium items, each group in ascending sort order. Both groups recompute their state on
 * user changes, but preselection on enable looks only at duration items.
 */
using System;
using System.Linq;
using drataVio.core;
using drataVio.models;
using prefabs.shop.item;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.shop.page
{
    public class ShopPremiumPage : AShopPage
    {
        [SerializeField] private ShopItemDuration _durationItemPrefab;
        [SerializeField] private ShopItemPremium _premiumItemPrefab;
        [SerializeField] private LayoutGroup _itemContainer;
        /// <summary>
        /// Kept separate from the premium views because ClickFirst and preselection take duration
        /// items only.
        /// </summary>
        private ShopItemDuration[] _durationShopItems;
        private ShopItemPremium[] _premiumShopItems;

        private void Awake()
        {
            _durationShopItems = Models.con.durationItems.Values
                .OrderBy(v => v.sort)
                .Select(v => _itemContainer.AddInstance(_durationItemPrefab)
                    .Init(new DurationItemModel(v))).ToArray();

            _premiumShopItems = Models.con.premiumItems.Values
                .OrderBy(e => e.sort)
                .Select(v => _itemContainer.AddInstance(_premiumItemPrefab)
                    .Init(new PremiumItemModel(v))).ToArray();
        }

        private void OnEnable()
        {
            User.Changed += OnUserChanged;
            PreSelectOneItem();
        }

        private void OnDisable()
        {
            User.Changed -= OnUserChanged;
        }

        private void OnUserChanged()
        {
            Array.ForEach(_durationShopItems, e => e.UpdateState());
            Array.ForEach(_premiumShopItems, e => e.UpdateState());
        }

        private bool ClickFirst(System.Func<ShopItemDuration, bool> predicate)
        {
            var item = _durationShopItems.FirstOrDefault(predicate);

            if (item == null) return false;

            item.OnClick();
            return true;
        }

        /// <summary>
        /// Priority is an active duration item that has an action, then any duration item with an
        /// action in ascending sort order, else the first one. With no duration items nothing is
        /// selected, even if premium items exist.
        /// </summary>
        private void PreSelectOneItem()
        {
            if (_durationShopItems.Length == 0) return;

            // 1. 选择已激活卡
            if (ClickFirst(v => v.HasAction() && v.GetModel().isActive)) return;
            // 2. 选择最近到期的
            if (ClickFirst(v => v.HasAction())) return;
            // 3. 选择第一个
            _durationShopItems.First().OnClick();
        }
    }
}
