/*
 * Shows the details of a revenge battle: the opponent's name and group, available units, the wares
 * to gain and a profile. UpdateData stores the revenge and renders it, and the view is rendered
 * again whenever the user changes while the page is enabled. The buttons start the battle through
 * a town transition or go back to the revenge tab of the battle reports.
 */
using drataVio;
using drataVio.core.actions;
using drataVio.models;
using static drataVio.models.Town;
using scene.audio;
using scene.transitions;
using Assets.scripts.models;
using battle;
using drataVio.tutorial;
using prefabs.battleReports;
using drataVio.town;
using UnityEngine.UI;
using scene;
using drataVio.core;
using prefabs.profile;

namespace prefabs {
    public class RevengeDetailsPage : Page {

        public ResourceEntity money;
        public ResourceEntity silver;
        public ResourceEntity cloth;
        public ResourceEntity amber;
        public ResourceEntity iron;
        public ProfileUserInfo profileUser;

        public Text _txtOpponentName;
        public Text txtUnitNum;
        public UnitImage[] unitImages;

        private Revenge _revenge;

        private void OnEnable() {
            Feedback.AddTutorialStep(Tutorial.PVPStep()).Show();
            // Subscribing here and unsubscribing in OnDisable means only an enabled page reacts to
            // user changes.
            ChangeEventSource<User>.Changed += OnUserChanged;
        }

        private void OnDisable() {
            ChangeEventSource<User>.Changed -= OnUserChanged;
        }

        // in case energy changed, unit info may be scrambled!
        private void OnUserChanged() {
            UpdateView();
        }

        public void UpdateData(Revenge data) {
            // Must be called before any user change arrives, because UpdateView reads _revenge.
            _revenge = data;
            UpdateView();
        }

        private void UpdateView() {

            if (_revenge.opponent.group != null) {
                // Adds a second line with the group name only when the opponent has one.
                _txtOpponentName.text = Models.i18n.Get("pvp.opponent", "name", _revenge.opponent.name) + "\n" + Models.i18n.Get("group") + ": " + _revenge.opponent.group.name;
            } else {
                _txtOpponentName.text = Models.i18n.Get("pvp.opponent", "name", _revenge.opponent.name);
            }

            // The count shown is whatever SetAvailability returns after marking the unit images.
            int checkNum = UnitImage.SetAvailability(unitImages, _revenge.units);
            txtUnitNum.text = checkNum.ToString("N0");

            // When the revenge carries no wares, the resource fields keep their earlier values.
            if (_revenge.wares != null) {
                money.SetValue(_revenge.wares.money);
                silver.SetValue(_revenge.wares.silver);
                cloth.SetValue(_revenge.wares.cloth);
                amber.SetValue(_revenge.wares.amber);
                iron.SetValue(_revenge.wares.iron);
            }

            profileUser.Refesh(_revenge.opponent);
        }

        public void OnStartBattleClick() {
            Sound.BUTTON.Play();
            Transitions.FadeAndPanTo(TownController.BattleStartState.Town(new BattleTargetModel(_revenge)));
        }

        public override string GetTitle() {
            // Battle IDs divisible by 1988 get the alternate title string.
            if ( _revenge.battleID % 1988 == 0 ) {
                return Models.i18n.Get("revengeTitleEasteregg");
            }
            return Models.i18n.Get("revengeTitle");
        }

        public void OnBackButtonClick() {
            Sound.BUTTON.Play();
            // The window is hidden first, then the reports page opens directly on its revenge tab.
            Window.Hide();
            Fullscreen.Show<BattleReportsPageController>((p) => {
                p.ShowRevengePage();
            });
        }

    }
}
