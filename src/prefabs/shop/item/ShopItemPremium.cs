/*
 * Shop tile for a premium item that is either active or purchasable. UpdateState shows the price
 * while the item is inactive and the active caption once it is activated. HasAction hides the
 * detail button for active items, and Action buys the item and refreshes the detail panel on
 * success.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using scene.audio;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;

namespace prefabs.shop.item
{
    public class ShopItemPremium : AShopItem
    {
        public Image icon;
        public Text itemName;
        public Text price;
        public GameObject priceContainer;
        public Text txtActive;
        public Button buyButton;
        
        private PremiumItemModel _item;

        public override bool HasAction()
        {
            return _item.isActive == false;
        }

        public ShopItemPremium Init(PremiumItemModel item)
        {
            _item = item;
            icon.sprite = item.icon;
            itemName.text = item.name;
            price.text = item.price.ToString();
            UpdateState();

            return this;
        }


        /// <summary>
        /// Get icon for item
        /// If it doesn't have one return null
        /// </summary>
        /// <returns></returns>
        public override Sprite GetActionIcon()
        {
            return _item.icon;
        }


        public override string GetActionDescription()
        {
            return _item.description;
        }


        public override void Action()
        {
            // Prevents a purchase if the action is reached while the item is already active.
            if (_item.isActive)
            {
                return;
            }

            Sound.BUTTON.Play();
            
            new BuyPremiumItem(new ActionButton(buyButton), _item.type).Run((result) =>
            {
                Refresh();
            });
        }

        /// <summary>
        /// The price and the active caption are mutually exclusive, so exactly one of them is
        /// visible.
        /// </summary>
        public void UpdateState()
        {
            var activated = _item.isActive;

            priceContainer.SetActive(!activated);
            txtActive.SetActive(activated);
        }
    }
}
