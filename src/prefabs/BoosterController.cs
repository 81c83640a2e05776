/*
 * Owns the booster buttons and their shared buy popup. On enable it initialises each button from
 * the config booster item named like the button, hides the popup, and subscribes to user changes
 * so the buttons re-read their charges; OnDisable drops the subscription. Buttons call back to
 * open the popup or to check whether it is open. The popup's submit comes here, where the coin
 * price decides between opening the coin shop and asking for purchase confirmation.
 */
using System.Linq;
using UnityEngine;
using drataVio.models;
using scene.ui;

namespace prefabs {
    public class BoosterController : MonoBehaviour {
        public BattleBoosterPopup popupWindow;
        public BoosterButtonController[] boosterButtons;

        private bool _enabled;

        public bool dirty {
            get {
                // True when any button's toggle differs from the town's saved defense boosters.
                return boosterButtons.Any(b => b.dirty);
            }
        }

        void OnEnable() {
            Init();

            _enabled = false;
            ChangeEventSource<User>.Changed += OnUserChanged;
            _enabled = true;
        }

        void OnDisable() {
            ChangeEventSource<User>.Changed -= OnUserChanged;
        }

        void OnUserChanged() {
            if(!_enabled) return; //target values get set before the base event - OnEnable can't fire yet
            Refresh();
        }

        private void Init() {
            foreach(var btn in boosterButtons) {
                btn.Init(this, Models.con.boosterItems[btn.name]);
            }
            popupWindow.Hide();
        }

        private void Refresh() {
            foreach(var btn in boosterButtons) {
                btn.Refresh();
            }
        }

        public string[] GetActiveBoosters() {
            // The names of the active buttons, which are the same keys Init uses to look up
            // booster items.
            return boosterButtons.Where(b => b.active).Select(b => b.name).ToArray();
        }

        public bool IsBoosterPopupOpen() {
            return popupWindow.gameObject.activeSelf;
        }

        public void OnBoosterButtonOpenPage(Constants.BoosterItem booster) {
            popupWindow.SetData(this, booster);
            popupWindow.Show();
        }

        public void OnBoosterPageSubmit(UnityEngine.UI.Button button, Constants.BoosterItem booster, int value) {
            // Zero or negative amounts are ignored.
            if(value <= 0) return;

            const string title = "buyBooster.title";
            // The price is the per-charge coin cost times the amount; 50 coins each for 3 charges
            // costs 150.
            var coinPrice = booster.coin * value;
            // Without enough coins, the popup closes and the coin shop opens instead.
            if(Models.user.coin < coinPrice) {
                popupWindow.Hide();
                UiController.overlay.ShowCoinShop(true);
            } else {
                // The confirm dialog runs a buy action tied to the popup's submit button and hides
                // the popup when the purchase succeeds.
                Dialog.ConfirmBuy(coinPrice,
                              new drataVio.core.actions.BuyBoosterItem(new drataVio.core.actions.ActionButton(new UnityEngine.UI.Button[] { button }), booster.type, value)
                              .SetOnSuccess((result) => {
                                  popupWindow.Hide();
                              }), Models.i18n.Get(title));
            }
        }
    }
}
