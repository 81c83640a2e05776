/*
 * Money, energy and coin labels for window headers. They are formatted like the main HUD resources
 * but never animate. The labels refresh on Town.Changed and User.Changed while enabled. The money
 * button opens the money page and the coin button opens the coin shop.
 */
#region

using drataVio.core;
using drataVio.models;
using models;
using scene.audio;
using scene.ui;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace prefabs.ui.hud {
  public sealed class HudWindowResources : MonoBehaviour {
    [SerializeField]
    private Text _money;

    [SerializeField]
    private Text _energy;

    [SerializeField]
    private Text _coins;

    [SerializeField]
    private Button _moneyButton;

    [SerializeField]
    private Button _coinButton;

    /// <summary>
    /// Listeners are added once in Awake. Their handlers are static because they use no instance
    /// state.
    /// </summary>
    private void Awake() {
      _moneyButton.onClick.AddListener(HandleMoneyClick);
      _coinButton.onClick.AddListener(HandleCoinClick);
    }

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

      _money.text = Utilities.ShortNum(town.wares.money, false);
      // Money shows white below the cap and red at or above it.
      _money.color = town.wares.money < town.maxWares.money ? BraretiaColor.WHITE : BraretiaColor.RED;

      var lvl = town.GetEnergyLevel();
      // The fraction shows as a whole percent. Anything below 0.9 is red, for example 0.89.
      _energy.text = lvl.ToString("P0");
      _energy.color = lvl >= 0.9f ? BraretiaColor.WHITE : BraretiaColor.RED;
    }

    private void OnUserChanged() {
      var user = Models.user;
      _coins.text = user.coin.ToString("N0");
    }

    private static void HandleMoneyClick() {
      Sound.BUTTON.Play();
      Window.Show<MoneyPage>();
    }

    private static void HandleCoinClick() {
      Sound.BUTTON.Play();
      UiController.overlay.ShowCoinShop();
    }
  }
}
