/*
 * Decoration shop page. Awake creates one item view per town decoration config entry and keeps
 * them for the page's lifetime. User changes make each view recompute its state, and each enable
 * clicks one item so the detail view has content.
 */
using System.Linq;
using drataVio.core;
using drataVio.models;
using prefabs.shop.item;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.shop.page
{
    public class ShopPageDecorations : AShopPage
    {
        public ShopItemDecorations itemPrefab;
        public LayoutGroup itemContainer;

        /// <summary>
        /// Fixed for the page's lifetime, in the order of the config dictionary's Values.
        /// </summary>
        private ShopItemDecorations[] _shopItems;

        private void Awake()
        {
            // NOTE: 创建候选列表
            _shopItems = Models.con.townDecorations.Values
                .Select(v => itemContainer.AddInstance(itemPrefab)
                    .Init(new DecorationsItemModel(v))).ToArray();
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

        /// <summary>
        /// Every view recomputes, because the event carries no item to narrow the update.
        /// </summary>
        private void OnUserChanged()
        {
            foreach (var shopItem in _shopItems)
                shopItem.UpdateState();
        }

        private bool ClickFirst(System.Func<ShopItemDecorations, bool> predicate)
        {
            var item = _shopItems.FirstOrDefault(predicate);

            if (item == null) return false;

            item.OnClick();
            return true;
        }

        private void PreSelectOneItem()
        {
            // This guards First below, which throws on an empty array when no decorations are
            // configured.
            if (_shopItems.Length == 0) return;

            // 1. 选择可用（绿色）
            if (ClickFirst(v => v.HasAction())) return;
            // 2. 选择第一个
            _shopItems.First().OnClick();
        }

    }

}
