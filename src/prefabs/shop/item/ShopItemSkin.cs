/*
 * Shop tile for a character skin that moves through NOT_BOUGHT, BOUGHT and ACTIVE. UpdateState
 * shows the price only before purchase and the active marker only for the active skin, and sets
 * the tile's transparency per state. Action buys an unbought skin or activates a bought one. Both
 * paths call ActivationSuccess, which refreshes the detail panel. Item is public so the detail
 * view can read the skin's effects.
 */
using System;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using Newtonsoft.Json;
using prefabs.shop.page;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.shop.item
{
    public class ShopItemSkin : AShopItem
    {
        public Image image;
        public GameObject active;
        public GameObject price;
        public Text priceCaption;
        public CanvasGroup canvasGroup;
        public Button buyButton;

        /// <summary>
        /// Set only through Init. The detail view reads its effects, so Init must run before the
        /// tile's details are shown.
        /// </summary>
        public SkinItemModel Item { get; private set; }

        public override bool HasAction()
        {
            return Item.state != SkinItemState.ACTIVE;
        }

        public ShopItemSkin Init(SkinItemModel item)
        {
            this.Item = item;
            image.sprite = item.image;
            UpdateState();

            return this;
        }

        public void UpdateState()
        {
            var state = Item.state;

            active.SetActive(state==SkinItemState.ACTIVE);
            price.SetActive(state==SkinItemState.NOT_BOUGHT);
            priceCaption.text = Item.price.ToString("N0");
            
            switch (state)
            {
                case SkinItemState.NOT_BOUGHT:
                    canvasGroup.alpha = 0.9f;
                    break;
                case SkinItemState.BOUGHT:
                    canvasGroup.alpha = 0.8f;
                    break;
                case SkinItemState.ACTIVE:
                    canvasGroup.alpha = 1f;
                    break;
                default:
                    // Unlike decorations, there is no reward state; any value outside the three
                    // handled here throws.
                    throw new ArgumentOutOfRangeException();
            }
        }


        /// <summary>
        /// Get icon for item
        /// </summary>
        /// <returns></returns>
        public override Sprite GetActionIcon()
        {
            return Item.image;
        }


        public override string GetActionDescription()
        {
            return Item.description;
        }

        /// <summary>
        /// Get string for action button
        /// like (use, buy)
        /// </summary>
        /// <returns></returns>
        public override string GetActionLabel()
        {
            // A bought skin offers activation and an unbought one offers buying. ACTIVE also maps
            // to "buy", but HasAction hides the button in that state.
            return Item.state == SkinItemState.BOUGHT
                ? drataVio.models.Models.i18n.Get("shop.skin.activate")
                : drataVio.models.Models.i18n.Get("buy");
        }

        public override void Action()
        {
            var state = Item.state;
            if (state == SkinItemState.ACTIVE)
            {
                return;
            }

            Sound.BUTTON.Play();
            
            if (state == SkinItemState.BOUGHT)
            {
                new ActivateSkinItem(new ActionButton(buyButton), Item.type).Run(ActivationSuccess);
            }
            else
            {
                new BuySkinItem(new ActionButton(buyButton), Item.type).Run(ActivationSuccess);
            }
        }

        /// <summary>
        /// Shared success callback for buying and activating; the result itself is not used.
        /// </summary>
        private void ActivationSuccess(DefaultResult result)
        {
            Refresh();
        }
    }
}
