/*
 * Skin shop page built once in Awake from the skin config, with the default skin excluded. Views
 * refresh on user changes, and each enable clicks one of them, preferring one that has an action
 * available.
 */
using System.Linq;
using drataVio.core;
using drataVio.models;
using prefabs.shop.item;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.shop.page
{
    public class ShopPageSkins : AShopPage
    {
        public ShopItemSkin itemPrefab;
        public LayoutGroup itemContainer;

        private ShopItemSkin[] _shopItems;

        private void Awake()
        {
            // Highest sort comes first: sort values 3, 1, 2 appear as 3, 2, 1. Ties keep
            // dictionary order, since OrderByDescending is stable.
            _shopItems = Models.con.skinItems.Values
                .Where(e => e.type != "default")
                .OrderByDescending(e => e.sort)
                .Select(v => itemContainer.AddInstance(itemPrefab).Init(new SkinItemModel(v))).ToArray();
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
            foreach (var shopItem in _shopItems)
                shopItem.UpdateState();
        }

        private bool ClickFirst(System.Func<ShopItemSkin, bool> predicate)
        {
            var item = _shopItems.FirstOrDefault(predicate);
            if (item == null) return false;
            item.OnClick();
            return true;
        }

        private void PreSelectOneItem()
        {
            // This also covers a config that holds only the default skin, which leaves the array
            // empty.
            if (_shopItems.Length == 0) return;
            // 1. 选择可用（绿色）
            if (ClickFirst(v => v.HasAction())) return;
            // 2. 选择第一个
            _shopItems.First().OnClick();
        }
    }
}
