/*
 * Keeps the money, energy and coin labels current through Town.Changed and User.Changed while
 * enabled. When a value differs from the last one seen, it launches a flying-number animation. The
 * previous values survive a disable. Only the very first update sets a baseline without animating.
 */
#region

using drataVio;
using drataVio.core;
using drataVio.models;
using drataVio.models.types;
using drataVio.scene.ui;
using UnityEngine;
using UnityEngine.UI;
using models;

#endregion

namespace prefabs.ui.hud {
  public sealed class HudResources : AResourceAnimator {
    // Wares
    public Text money;
    public Text energy;

    // Coins
    public Text coins;

    public ResourceFlyer moneyFlyer;
    public ResourceFlyer coinsFlyer;

    private Ware _prevWares;
    /// <summary>
    /// -1 means no coin value has been seen yet. The first OnUserChanged only records a baseline,
    /// so nothing animates on the initial load.
    /// </summary>
    private int _prevCoin = -1;

    private void OnEnable() {
      Town.Changed += OnTownChanged;
      User.Changed += OnUserChanged;
    }

    private void OnDisable() {
      Town.Changed -= OnTownChanged;
      User.Changed -= OnUserChanged;
    }

    private void OnTownChanged() {
      var town = Models.town;

      var lvl = town.GetEnergyLevel();

      // The energy label is optional. The level is a fraction: 0.9 shows as a whole 90 percent and
      // stays white, while 0.85 turns red.
      if (energy) {
        energy.text = lvl.ToString("P0");
        energy.color = lvl >= 0.9f ? BraretiaColor.WHITE : BraretiaColor.RED;
      }

      money.text = Utilities.ShortNum(town.wares.money, false);
      // The label turns red once money reaches the cap. For example, 500 of max 500 is red and 499
      // is white.
      money.color = town.wares.money < town.maxWares.money ? BraretiaColor.WHITE : BraretiaColor.RED;

      // The check compares references. A new Ware object triggers the difference; the same object
      // as last time does not.
      if (_prevWares != null && !ReferenceEquals(town.wares, _prevWares)) {
        // For example, money going from 100 to 250 flies +150. A drop gives a negative amount,
        // which AnimateWares ignores.
        AnimateWares(town.wares - _prevWares);
      }

      _prevWares = town.wares;
    }

    private void OnUserChanged() {
      var user = Models.user;
      coins.text = user.coin.ToString("N0");

      // Unlike money, coins animate both gains and losses. Going from 40 to 25 passes -15 to the
      // flyer.
      if (_prevCoin != -1 && user.coin != _prevCoin) {
        AnimateCoins(user.coin - _prevCoin);
      }

      _prevCoin = Models.user.coin;
    }

    private void AnimateWares(Ware ware) {
      if (ware.money > 0 && moneyFlyer) AnimateResourceFlyer(moneyFlyer, ware.money);
    }

    private void AnimateCoins(int amount) {
      if (coinsFlyer) AnimateResourceFlyer(coinsFlyer, amount);
    }

    public void OnShowMoneyInfoClick() {
      scene.audio.Sound.BUTTON.Play();
      Window.Show<MoneyPage>();
    }

    public void OnShowCoinShopClick() {
      scene.audio.Sound.BUTTON.Play();
      scene.ui.UiController.overlay.ShowCoinShop();
    }
  }
}
