/*
 * Shows the four buildings of the section's type: Refresh maps the type through the
 * Constants.Outpost tables to production, depot, transport and shop building keys and initialises
 * a card for each. It then checks the type's transport; if its outpost is being robbed, it shows
 * an overlay with a countdown to the sector's end time. The countdown timer is cleared on each
 * refresh and on disable.
 */
using drataVio;
using drataVio.core;
using drataVio.models;
using models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs {
    public class OutpostSectionBuildings : AOutpostSection {
        public OutpostBuilding production;
        public OutpostBuilding storage;
        public OutpostBuilding transport;
        public OutpostBuilding shop;
        public GameObject robberyOverlay;
        public Text countdown;
        private TimerController.Timer _timer;

        private void OnDisable() {
            ClearTimer();
            robberyOverlay.SetActive(false);
        }

        public override void Refresh() {
            Town tm = Models.town;
            production.Init(tm.buildings[Constants.Outpost.WARETYPE_TO_PRODUCTION[_type]]);
            storage.Init(tm.buildings[Constants.Outpost.WARETYPE_TO_DEPOT[_type]]);
            transport.Init(tm.buildings[Constants.Outpost.WARETYPE_TO_TRANSPORT[_type]]);
            this.shop.Init(tm.buildings[Constants.Outpost.WARETYPE_TO_SHOP[_type]]);
            AdjustOutpostRobberyDisplay(Models.map.transports[_type]);
        }

        private void ClearTimer() {
            if (_timer == null) return;
            TimerController.DeregisterTimer(_timer);
            _timer = null;
        }

        private void AdjustOutpostRobberyDisplay(Map.Transport transp) {
            // Clears any earlier countdown first so repeated refreshes do not stack timers.
            ClearTimer();
            if (!transp.IsOutpostBeingRobbed()) {
                robberyOverlay.SetActive(false);
                return;
            }

            Map.OutpostSector sector = Models.map.OutpostSectorOrDefault(transp.outpostID);
            _timer = TimerController.RegisterTimer(sector.dtEnd, OnCountdownTick);
            // Called once immediately so the countdown shows before the first tick.
            OnCountdownTick((sector.dtEnd - App.ServerNow).TotalSeconds);
            robberyOverlay.SetActive(true);
        }

        private void OnCountdownTick(double remaining) {
            countdown.text = Utilities.FormatTime(remaining).Color(BraretiaColor.BLUE);
        }

        public void OnRobberyIconClick() {
            Map.OutpostSector outpostSector = Models.map.OutpostSectorOrDefault(Models.map.transports[_type].outpostID);
            // Clicks are ignored when no sector is known for the transport's outpost.
            if (outpostSector == null) return;
            Fullscreen.Hide();
            // The fullscreen view is hidden first, and the sector is handed to the details page
            // through the show callback.
            Window.Show<OutpostDetailsPage>(p => {
                p.SetData(outpostSector);
            });
        }
    }
}
