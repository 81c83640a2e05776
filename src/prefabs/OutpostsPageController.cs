/*
 * Fullscreen outpost page that switches, through a navigation group, between per-ware outpost
 * sections and a reports list. The current type comes from SetType or from navigation events.
 * Refresh rebuilds the header and shows the sections when the type is a configured trade ware, or
 * the reports otherwise. While enabled, the page listens for model changes and refreshes on each
 * one.
 */
using scene.ui;
using UnityEngine;

using Constants = drataVio.models.Constants;

namespace prefabs {
    using drataVio.models;
    using static drataVio.models.Constants;
    using scene.audio;
    using UnityEngine.UI;

    public class OutpostsPageController : FullscreenWindow, INavigationChangeListener {
        public Text header;
        public NavItemGroup navigation;

        public GameObject transportAndSell;
        public OutpostSectionTransport transport;
        public OutpostSectionSell sell;
        public OutpostSectionBuildings buildings;

        public OutpostSectionList reports;

        public OutpostSectionHint lockedPane;

        string _currentType;

        /// <summary>
        /// Registration in Awake means navigation changes reach this page from the start.
        /// </summary>
        private void Awake() {
            navigation.Register(this);
        }

        private void OnEnable() {
            // Defaults to the first assigned outpost only the first time; later enables keep the
            // last chosen type.
            if (_currentType == null) SetType(Models.map.GetFirstAssignedOutpostType());
            // Paired with RemoveListener in OnDisable, so a hidden page does not rebuild on model
            // changes.
            Models.AddListener(Models.Types.user | Models.Types.town | Models.Types.map | Models.Types.wares | Models.Types.all, Refresh);
        }

        private void OnDisable() {
            Models.RemoveListener(Refresh);
        }

        /// <summary>
        /// Only records the type and highlights its navigation item; it does not call Refresh
        /// itself.
        /// </summary>
        public void SetType(string type) {
            _currentType = type;
            PrepareNavigation();
        }

        void Refresh() {
            PrepareHeader();
            // Any type that is not a configured trade ware, such as the reports tag, falls through
            // to the reports list.
            if (Models.con.tradeWares.ContainsKey(_currentType)) PrepareSections();
            else PrepareReports();
        }

        void PrepareSections() {
            transportAndSell.SetActive(true);
            reports.Disable();

            // For an outpost that is not assigned, transport, sell and buildings are hidden and
            // the locked hint is shown instead.
            if (Models.map.IsOutpostAssigned(_currentType)) {
                transport.Prepare(_currentType);
                sell.Prepare(_currentType);
                buildings.Prepare(_currentType);
                lockedPane.Disable();
            } else {
                transportAndSell.SetActive(false);
                buildings.Disable();
                lockedPane.Prepare(_currentType);
            }
        }

        void PrepareReports() {
            transportAndSell.SetActive(false);
            buildings.Disable();
            lockedPane.Disable();
            reports.Prepare(string.Empty);
        }

        void PrepareOutpostHeader() {
            var ware = Models.i18n.Get("outpost.title." + _currentType).Bold().Size(50);
            // The outpost id comes from the live transport when one exists, otherwise from the
            // fixed default for the ware type.
            var outpostID = Models.map.transports.ContainsKey(_currentType)
                ? Models.map.transports[_currentType].outpostID
                : Constants.Outpost.WARETYPE_TO_OUTPOST_ID[_currentType];
            var origin = Models.i18n.Get("map.region." + outpostID).Color("#01ADEF").Bold();
            header.text = Models.i18n.Get("outpost.title", "ware", ware, "origin", origin).Size(40);
        }

        void PrepareReportsHeader() {
            header.text = Models.i18n.Get("outpost.title.reports");
        }

        void PrepareHeader() {
            // The header tests the literal "reports" type, separately from the trade-ware check
            // that Refresh uses for the sections.
            if (_currentType == "reports") PrepareReportsHeader();
            else PrepareOutpostHeader();
        }

        void PrepareNavigation() {
            // Type strings double as GameObject tags: the item whose tag equals the current type
            // is highlighted.
            navigation.SetCurrent((ni) => ni.CompareTag(_currentType));
        }

        #region events
        public void OnNavigationChange(NavigationEvent evt) {
            Sound.BUTTON.Play();
            // The clicked item's tag becomes the new type.
            _currentType = evt.currentItem.tag;
            Refresh();
        }
        #endregion
    }
}
