/*
 * Shop tile for a town decoration, driven by the item's state. UpdateState sets the price and
 * active badges and the tile's transparency, and hides reward decorations altogether. Action
 * activates a bought decoration or buys one. Money-priced items the town cannot afford go through
 * a confirm dialog that pays the shortfall in coins, and other money-priced items are bought
 * directly. Items in any other currency always ask for confirmation. Each success callback calls
 * Refresh.
 */
using System;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.types;
using scene.audio;
using Sound = scene.audio.Sound;
using UnityEngine;
using UnityEngine.UI;
using prefabs.shop.page;

namespace prefabs.shop.item
{
    public class ShopItemDecorations : AShopItem
    {
        public Text caption;
        public Image image;
        public GameObject active;
        public GameObject price;
        public Text priceCaption;
        public Image currencyImage;
        public CanvasGroup canvasGroup;
        public Button buyButton;
        
        private DecorationsItemModel _item;

        public override bool HasAction()
        {
            // Only the active decoration has nothing to do; the bought, unbought and reward states
            // all offer the button.
            return _item.state != DecorationsItemState.ACTIVE;
        }

        public ShopItemDecorations Init(DecorationsItemModel item)
        {
            _item = item;
            caption.text = item.name;
            image.sprite = item.image;
            UpdateState();

            return this;
        }

        public void UpdateState()
        {
            var state = _item.state;

            active.SetActive(state==DecorationsItemState.ACTIVE);
            price.SetActive(state==DecorationsItemState.NOT_BOUGHT);
            priceCaption.text = _item.price.ToString("N0");
            currencyImage.sprite = _item.currencyImage;

            // The tile is shown first so the REWARD case below can hide it again. Without this, a
            // tile hidden once would stay hidden after its state changes.
            gameObject.SetActive(true);

            switch (state)
            {
                case DecorationsItemState.NOT_BOUGHT:
                    // Unbought and bought tiles are dimmed to 0.9 and 0.8 alpha, so the active one
                    // at full alpha stands out.
                    canvasGroup.alpha = 0.9f;
                    break;
                case DecorationsItemState.BOUGHT:
                    canvasGroup.alpha = 0.8f;
                    break;
                case DecorationsItemState.ACTIVE:
                    canvasGroup.alpha = 1f;
                    break;
                case DecorationsItemState.REWARD:
                    gameObject.SetActive(false);
                    break;
                default:
                    // A state with no case here throws instead of leaving the tile partly set up.
                    throw new ArgumentOutOfRangeException();
            }
        }


        /// <summary>
        /// Get icon for item
        /// </summary>
        /// <returns></returns>
        public override Sprite GetActionIcon()
        {
            return _item.image;
        }


        public override string GetActionDescription()
        {
            return _item.name;
        }

        /// <summary>
        /// Get string for action button
        /// like (use, buy)
        /// </summary>
        /// <returns></returns>
        public override string GetActionLabel()
        {
            // Only a bought decoration gets the activate caption; every other state falls back to
            // "buy".
            return _item.state == DecorationsItemState.BOUGHT
                ? drataVio.models.Models.i18n.Get("shop.skin.activate")
                : drataVio.models.Models.i18n.Get("buy");
        }

        public override void Action()
        {
            var state = _item.state;
            if (state == DecorationsItemState.ACTIVE)
            {
                return;
            }

            Sound.BUTTON.Play();
            
            // Any state other than BOUGHT, including REWARD, takes the purchase path.
            if (state == DecorationsItemState.BOUGHT)
            {
                new ActivateTownDecoration(new ActionButton(buyButton), _item.id).Run((result) =>
                {
                    Refresh();
                });
            }
            else
            {
                if (_item.currency == "money")
                {
                    int coins = BuyAndStart.GetCoinsForCost(new Ware(_item.price));
                    var title = drataVio.models.Models.i18n.Get("buyAndStart.decoration.title");

                    // A positive coin count sends the player to the confirm dialog instead of a
                    // direct buy. For example, a price of 5000 with 3200 town money shows 1800
                    // missing and asks for the quoted coins.
                    if (coins > 0)
                    {
                        var resourcesToMake = _item.price - drataVio.models.Models.town.wares["money"];
                        var message = drataVio.models.Models.i18n.Get("buyAndStart.decoration.resources", "num", resourcesToMake.ToString("N0"));
                        message += "\n" + drataVio.models.Models.i18n.Get("buy.confirm.text", "price", coins.ToString("N0"));

                        Dialog.ConfirmBuy(coins, new BuyAndStartTownDecoration(new ActionButton(buyButton), _item.id, coins).SetOnSuccess(result => Refresh()), title, message);
                    }
                    else
                    {
                        new BuyTownDecoration(new ActionButton(buyButton), _item.id).Run((result) =>
                        {
                            Refresh();
                        });
                    }
                }
                else
                {
                    // Prices in other currencies always go through ConfirmBuy with the item price
                    // and no custom title or message.
                    Dialog.ConfirmBuy(_item.price, new BuyTownDecoration(new ActionButton(buyButton), _item.id).SetOnSuccess(result =>
                    {
                        Refresh();
                    }), null, null);
                }
            }
        }
    }
}
