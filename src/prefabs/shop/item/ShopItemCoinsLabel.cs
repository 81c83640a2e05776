/*
 * Sets the coloured label on a coin tile from the product's PaymentLabelType. Most types get a
 * fixed localized caption on a blue, green or red background, while expiring offers get a red
 * label counting down to the expiry time. The countdown is cancelled whenever new data arrives or
 * the label is disabled, so at most one timer updates the text.
 */
using System;
using merc.core.payment;
using drataVio;
using drataVio.models.payment;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.shop.item
{
    public class ShopItemCoinsLabel : MonoBehaviour
    {
        public Image background;
        public Text text;

        /// <summary>
        /// Only the Expire case starts this timer. SetData clears it first, so other cases leave it
        /// null.
        /// </summary>
        private drataVio.core.TimerController.Timer _timer;

        private void OnDisable()
        {
            if (_timer != null)
            {
                drataVio.core.TimerController.DeregisterTimer(_timer);
                _timer = null;
            }
        }

        public void SetData(ISealPaymentProductModel product)
        {
            if (_timer != null)
            {
                drataVio.core.TimerController.DeregisterTimer(_timer);
                _timer = null;
            }

            // A label type with no case here leaves the label's active state as it was.
            switch (product.GetPaymentLabelType())
            {
                case PaymentLabelType.None:
                    gameObject.SetActive(false);
                    break;

                case PaymentLabelType.Best:
                    ShowAsBest();
                    gameObject.SetActive(true);
                    break;

                case PaymentLabelType.Famous:
                    ShowAsFamous();
                    gameObject.SetActive(true);
                    break;

                case PaymentLabelType.Hot:
                    ShowAsHot();
                    gameObject.SetActive(true);
                    break;

                case PaymentLabelType.Collection:
                    ShowAsCollection();
                    gameObject.SetActive(true);
                    break;

                case PaymentLabelType.Expire:
                    // GetExpire must have a value for this type, because reading Value of an empty
                    // nullable throws InvalidOperationException.
                    ShowAsExpire(product.GetExpire().Value);
                    gameObject.SetActive(true);
                    break;
            }
        }


        private void ShowAsBest()
        {
            background.color = models.BraretiaColor.BLUE;
            text.text = drataVio.models.Models.i18n.Get("bestPrice").ToUpper();
        }

        private void ShowAsCollection()
        {
            background.color = models.BraretiaColor.GREEN;
            text.text = drataVio.models.Models.i18n.Get("activeCollection").ToUpper();
        }

        private void ShowAsFamous()
        {
            background.color = models.BraretiaColor.BLUE;
            text.text = drataVio.models.Models.i18n.Get("famous").ToUpper();
        }

        private void ShowAsHot()
        {
            background.color = models.BraretiaColor.RED;
            text.text = drataVio.models.Models.i18n.Get("hot").ToUpper();
        }

        private void ShowAsExpire(DateTime endDate)
        {
            background.color = models.BraretiaColor.RED;

            // For example, an end date two hours after server time gives 7200 seconds for the
            // first text.
            double totalSecondsTillEnd = (endDate - App.ServerNow).TotalSeconds;

            OnExpireSecondTick(totalSecondsTillEnd);
            // Ticks once per second with the seconds left. No completion callback is passed here.
            _timer = drataVio.core.TimerController.RegisterTimer(endDate, OnExpireSecondTick, 1);
        }

        private void OnExpireSecondTick(double totalSecondsTillEnd)
        {
            string temp = drataVio.core.Utilities.FormatTime(totalSecondsTillEnd);

            if (temp != text.text) text.text = temp;
        }

        /// <summary>
        /// Disabling the object also triggers OnDisable, which cancels any countdown.
        /// </summary>
        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
