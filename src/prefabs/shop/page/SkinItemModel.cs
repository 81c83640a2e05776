/*
 * Read-only view of one skin config entry whose purchase state is recomputed from the user's skin
 * dictionary each time it is read.
 */
using drataVio.models;
using static drataVio.models.Constants;
using UnityEngine;

namespace prefabs.shop.page
{
    public class SkinItemModel
    {
        private readonly SkinItem _itemData;

        public SkinItemModel(SkinItem conItem)
        {
            _itemData = conItem;
        }

        public string type => _itemData.type;
        public Sprite image => _itemData.image;
        public string description => Models.i18n.Get("shop_items_skins_description_" + _itemData.type);
        public int price => _itemData.coin;
        public System.Collections.Generic.Dictionary<string, double> effects => _itemData.effects;

        public SkinItemState state
        {
            get
            {
                // A present key holding true is ACTIVE, a present key holding false is BOUGHT, and
                // an absent key is NOT_BOUGHT. Unlike decorations, there is no NOT_VALID case for
                // a negative price.
                bool value;
                var bought = Models.user.skinItems.TryGetValue(_itemData.type, out value);
                if (value) return SkinItemState.ACTIVE;
                if (bought) return SkinItemState.BOUGHT;
                return SkinItemState.NOT_BOUGHT;
            }
        }
    }
}
