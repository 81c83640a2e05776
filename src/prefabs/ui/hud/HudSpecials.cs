/*
 * Wires the offer and advent buttons once. On each Payment.Changed while enabled, it shows or
 * hides the offer button. When an advertised offer exists, it runs a one-second countdown to the
 * offer's end time.
 */
#region

using drataVio;
using drataVio.core;
using drataVio.models;
using prefabs.specialEvents;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace prefabs.ui.hud {
  public sealed class HudSpecials : MonoBehaviour {
    [SerializeField]
    private Button _offerButton;

    [SerializeField]
    private Text _offerCountdown;

    [SerializeField]
    private Button _adventButton;

    private TimerController.Timer _offerTimer;

    private TimerController.Timer _dailyRewardTimer;

    private void Awake() {
      // Listeners are added in Awake, so each button gets exactly one listener per component.
      _offerButton.onClick.AddListener(() => {
        scene.audio.Sound.BUTTON.Play();
        scene.ui.UiController.overlay.ShowCoinShop();
      });

      _adventButton.onClick.AddListener(() => {
        scene.audio.Sound.BUTTON.Play();
        // The advent event is read from the user model at click time, not when the listener is
        // added.
        Fullscreen.Show<AdventPage>(p => p.SetData(Models.user.adventCalendarEvent));
      });
    }

    private void OnEnable() {
      Payment.Changed += OnPaymentChanged;
    }

    private void OnDisable() {
      Payment.Changed -= OnPaymentChanged;
    }


    private void OnPaymentChanged() {
      // The previous timer is dropped first, so a replaced or removed offer does not leave a
      // second timer writing the label.
      if (_offerTimer != null) {
        TimerController.DeregisterTimer(_offerTimer);
        _offerTimer = null;
      }

      if (Models.payment.advOffer == null) {
        _offerButton.SetActive(false);
        return;
      }

      var offer = Models.payment.advOffer;
      // The label is filled at once from dtEnd minus server time, so it shows a value before the
      // first tick.
      _offerCountdown.text = Utilities.FormatTime(offer.dtEnd.Subtract(App.ServerNow));
      _offerTimer = TimerController.RegisterTimer(offer.dtEnd, OnOfferTick, 1);
      _offerButton.SetActive(true);
    }

    private void OnOfferTick(double remaining) {
      _offerCountdown.text = Utilities.FormatTime(remaining);
    }
  }
}
