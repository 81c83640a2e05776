/*
 * Wraps one town decoration config entry and works out its shop state from the current user's
 * decoration inventory each time the state is read. The other members forward config fields or
 * look up sprites by id and currency.
 */
using drataVio.models;
using static drataVio.models.Constants;
using prefabs.shop.item;
using scene;
using UnityEngine;

namespace prefabs.shop.page
{
    public class DecorationsItemModel
    {
        private readonly TownDecoration _itemData;

        public DecorationsItemModel(TownDecoration conItem)
        {
            _itemData = conItem;
        }

        public int id => _itemData.id;
        public int position => _itemData.position;
        public string currency => _itemData.currency;
        public string name => _itemData.GetName();
        public int price => _itemData.price;
        public Sprite image => ResourceHolder.townDecorationsNamed[_itemData.id];
        public Sprite currencyImage => ResourceHolder.resourcesNamed[_itemData.currency];

        public DecorationsItemState state
        {
            get
            {
                // The inventory maps an id to a flag: present and true gives ACTIVE, present and
                // false gives BOUGHT. An absent id gives NOT_VALID when the price is negative and
                // NOT_BOUGHT otherwise, so a price of 0 yields NOT_BOUGHT and -1 yields NOT_VALID.
                bool value;
                var bought = Models.user.townDecorationInventory.TryGetValue(_itemData.id, out value);
                if (value) return DecorationsItemState.ACTIVE;
                if (bought) return DecorationsItemState.BOUGHT;
                return _itemData.price < 0 ?
                    DecorationsItemState.NOT_VALID : DecorationsItemState.NOT_BOUGHT;
            }
        }
    }
}
