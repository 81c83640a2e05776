/*
 * Read-only view of one premium shop item config. Raw fields pass straight through, while the text
 * is looked up in i18n and ownership is checked against the current user each time a member is
 * read.
 */
using drataVio.models;
using static drataVio.models.Constants;
using UnityEngine;

namespace prefabs.shop
{
    public class PremiumItemModel
    {
        private readonly PremiumItem _itemData;

        public PremiumItemModel(PremiumItem conItem)
        {
            _itemData = conItem;
        }

        public string type => _itemData.type;
        public Sprite icon => _itemData.icon;
        /// <summary>
        /// Keys are built from the item type, so type T reads shop_items_premium_title_T; the
        /// description uses the same pattern.
        /// </summary>
        public string name => Models.i18n.Get("shop_items_premium_title_" + _itemData.type);
        public string description => Models.i18n.Get("shop_items_premium_description_" + _itemData.type);
        public int price => _itemData.coin;
        /// <summary>
        /// Only the presence of the key counts; the value stored under it is ignored.
        /// </summary>
        public bool isActive => Models.user.premiumItems.ContainsKey(_itemData.type);
    }
}
