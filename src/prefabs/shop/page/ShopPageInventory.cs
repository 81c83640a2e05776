/*
 * Inventory page that mirrors the user's inventory items into pooled entries. It rebuilds whenever
 * the user or town model reports a change while the page is enabled.
 */
using drataVio.core;
using drataVio.models;
using prefabs.inventory;
using UnityEngine;

namespace prefabs.shop.page
{
    public class ShopPageInventory : AShopPage
    {
        public InventoryItemEntry itemPrefab;
        public GameObject contentContainer;
        public GameObject noContent;

        private GOPool<InventoryItemEntry> _itemPool;

        private void Awake()
        {
            _itemPool = GOPool.Create(itemPrefab);
        }

        private void OnEnable()
        {
            // The types are flags combined with OR, so one listener covers both user and town
            // changes.
            Models.AddListener(Models.Types.user | Models.Types.town, Refresh);
        }

        private void OnDisable()
        {
            Models.RemoveListener(Refresh);
        }

        private void Refresh()
        {
            // An empty inventory swaps the list for the no-content placeholder and leaves the pool
            // untouched.
            if (Models.user.inventory.items.Length == 0)
            {
                contentContainer.SetActive(false);
                noContent.SetActive(true);
                return;
            }
            // The sequence is Mark, one AddTo per item in inventory order, then Trim; the
            // container is shown only after the pool is filled.
            _itemPool.Mark();

            foreach (var item in Models.user.inventory.items)
                _itemPool.AddTo(contentContainer).SetData(item);

            _itemPool.Trim();

            contentContainer.SetActive(true);
            noContent.SetActive(false);
        }
    }
}
