/*
 * Popup window for the payment offer currently advertised. The static HandleOfferPopup decides
 * whether to open it. While enabled, the window reacts to Payment change events by showing the
 * matching offer panel or hiding itself.
 */
using drataVio;
using drataVio.models;
using static drataVio.models.Payment;
using scene.ui;
using UnityEngine;
using drataVio.core;

namespace prefabs {
    using scene.audio;

    public class PaymentOffers : FullscreenWindow {
        /// <summary>
        /// Static, so it outlives each window instance: one offer id pops up automatically only
        /// once while this field lives.
        /// </summary>
        private static int lastShownOfferID = 0;

        /// <summary>
        /// Skipped while a daily reward is waiting, when the offer is not one of the three shown
        /// types, or when it was already shown. A null offer fails the type check, so offerID is
        /// never read on null.
        /// </summary>
        public static void HandleOfferPopup() {
            if (Models.user.dailyReward.available || !IsShowableOffer(Models.payment.advOffer) || Models.payment.advOffer.offerID == lastShownOfferID)
                return;

            // The id is recorded before the start promise resolves, so calls made during startup
            // do not queue several windows.
            lastShownOfferID = Models.payment.advOffer.offerID;
            scene.GameController.startPromise.Then(() => {
                Fullscreen.Show<PaymentOffers>();
            }).Done();
        }

        private static bool IsShowableOffer(Offer offer) {
            return offer is ProductOffer || offer is HolidayOffer || offer is VideoOffer;
        }

        public PaymentProductOffer productOffer;
        public PaymentHolidayOffer holidayOffer;
        public PaymentVideoOffer videoOffer;

        private void OnEnable() {
            ChangeEventSource<Payment>.Changed += OnPaymentChanged;
        }

        private void OnDisable() {
            ChangeEventSource<Payment>.Changed -= OnPaymentChanged;
        }

        /// <summary>
        /// All three panels are hidden first so at most one is visible. Panels are set only when a
        /// Payment change event arrives while the window is enabled.
        /// </summary>
        private void OnPaymentChanged() {
            productOffer.SetActive(false);
            holidayOffer.SetActive(false);
            videoOffer.SetActive(false);

            if (Models.payment.advOffer == null) {
                Hide();
            } else if (Models.payment.advOffer is ProductOffer) {
                productOffer.SetActive(true);
                productOffer.Refresh();
            } else if (Models.payment.advOffer is HolidayOffer) {
                holidayOffer.SetActive(true);
                holidayOffer.Refresh();
            } else if (Models.payment.advOffer is VideoOffer) {
                videoOffer.SetActive(true);
                videoOffer.Refresh();
            } else {
                Hide();
            }
        }

        public void OnContentClick() {
            Sound.BUTTON.Play();
            scene.ui.UiController.overlay.ShowCoinShop(false);
        }
    }
}
