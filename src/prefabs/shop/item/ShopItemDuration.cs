/*
 * Shop tile for a time-limited item. UpdateState looks up the user's end time for the item's type.
 * When one exists, it shows the time left and ticks it down every second; without an entry, the
 * countdown text is hidden. Buying is always offered, and a successful purchase calls Refresh to
 * rebuild the detail panel.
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
    public class ShopItemDuration : AShopItem
    {
        public Image icon;
        public Text endDuration;
        public Text itemName;
        public Text price;
        public Button buyButton;
        
        private DurationItemModel _item;
        /// <summary>
        /// Only one countdown is kept, so UpdateState cancels the previous one before it may start
        /// another.
        /// </summary>
        private TimerController.Timer _timer;

        public ShopItemDuration Init(DurationItemModel item)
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

        /// <summary>
        /// No owned or active state hides the button, so the item can be bought at any time.
        /// </summary>
        public override bool HasAction()
        {
            return true;
        }

        /// <summary>
        /// Get string for description
        /// </summary>
        /// <returns></returns>
        public override string GetActionDescription()
        {
            return _item.description;
        }


        public override void Action()
        {
            Sound.BUTTON.Play();
            
            new BuyDurationItem(new ActionButton(buyButton), _item.type).Run((result) =>
            {
                Refresh();
            });
        }

        public void UpdateState()
        {
            if (_timer != null)
            {
                TimerController.DeregisterTimer(_timer);
                _timer = null;
            }

            DateTime end;

            if (drataVio.models.Models.user.durationItems.TryGetValue(_item.type, out end))
            {
                // The first text comes from the TimeSpan until the end. Later ticks pass the
                // remaining seconds as a double to OnSecondTick.
                endDuration.text = Utilities.FormatTime(end.Subtract(drataVio.App.ServerNow));
                
                endDuration.SetActive(true);
                _timer = TimerController.RegisterTimer(end, OnSecondTick, 1); // every second
            }
            else
            {
                endDuration.SetActive(false);
            }
        }

        private void OnSecondTick(double remaining)
        {
            endDuration.text = Utilities.FormatTime(remaining);
        }

        public DurationItemModel GetModel()
        {
            return _item;
        }
    }
}
