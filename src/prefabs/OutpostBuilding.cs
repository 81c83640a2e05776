/*
 * Displays one building card. Init stores the model and its constants, then Refresh redraws the
 * image, the title with the level ratio, the class-specific stats, and the costs, requirement or
 * progress area chosen by Models.town.MayUpgrade. While an upgrade runs, a TimerController timer
 * calls OnSecondTick to update the percentage and countdown. The timer is deregistered on each
 * Refresh and on disable, so the card holds at most one. Both buttons forward the model to
 * BuildingHelper.HandleUpgrade.
 */
using System;
using drataVio;
using drataVio.core;
using drataVio.models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs {
    public class OutpostBuilding : MonoBehaviour {
        public Text titleText;
        public Image image;
        [Header("Costs and requirements")]
        public GameObject costsContainer;
        public UpgradeResource money;
        public UpgradeResource time;
        public Button upgradeButton;
        public Text requirementText;
        [Header("Upgrade active info")]
        public GameObject completeContainer;
        public Text countdown;
        public Button completeButton;
        public GameObject upgradeContainer;
        public Text upgradeText;
        [Header("Current Info")]
        public GameObject additionalContainer;
        public Slider additional;
        public Text additionalInfo;
        private Town.Building _model;
        private Constants.Building _con;
        /// <summary>
        /// Set only in the Upgrading case; OnSecondTick reads its start and end times.
        /// </summary>
        private Town.NextEntry _nextBuilding;
        private TimerController.Timer _timer;

        private void OnDisable() {
            ClearTimer();
        }

        private void ClearTimer() {
            if (_timer == null) return;
            // Deregisters the timer so its callback stops writing into this card once the card is
            // refreshed or disabled.
            TimerController.DeregisterTimer(_timer);
            _timer = null;
        }

        public void Init(Town.Building model) {
            _model = model;
            _con = _model.GetCon();
            Refresh();
        }

        private void Refresh() {
            ClearTimer();
            image.sprite = scene.ResourceHolder.buildingsNamed[_con.type];
            titleText.text = _model.GetName() + " (" + _model.level + "/" + _con.maxLevel + ")";
            SetAdditionalInfo();
            // All optional areas are hidden first, and each case re-enables only its own parts.
            // The Outpost case therefore shows none of them.
            upgradeContainer.SetActive(false);
            costsContainer.SetActive(false);
            completeContainer.SetActive(false);
            requirementText.SetActive(false);
            switch (Models.town.MayUpgrade(_model)) {
                // Costs stay visible, with the text of the unmet requirements below them.
                case Town.FailureReason.Requirements:
                    ShowCosts();
                    requirementText.text = Models.town.GetRequirementText(_model);
                    requirementText.SetActive();
                    break;
                case Town.FailureReason.MaxLevel:
                    requirementText.text = Models.i18n.Get("maxLevelReached");
                    requirementText.SetActive();
                    break;
                case Town.FailureReason.Upgrading:
                    _nextBuilding = _model.GetNext();
                    completeContainer.SetActive(true);
                    double remaining = (_nextBuilding.dtEnd - App.ServerNow).TotalSeconds;
                    // Called once immediately so the percentage and countdown are filled before
                    // the first timer tick.
                    OnSecondTick(remaining);
                    _timer = TimerController.RegisterTimer(_nextBuilding.dtEnd, OnSecondTick);
                    upgradeContainer.SetActive(true);
                    break;
                case Town.FailureReason.None:
                    ShowCosts();
                    break;
                case Town.FailureReason.Outpost:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void ShowCosts() {
            money.SetValues(_model.upgradeCosts.money, Models.town.wares.money);
            time.SetBuildingTime(_model.upgradeDuration);
            costsContainer.SetActive(true);
        }

        private void OnSecondTick(double remaining) {
            // Progress comes from elapsed time over total duration. For an upgrade of 600 s with
            // 150 s left, percent is 0.75, shown as "75 %" in the current culture's format.
            double total = (_nextBuilding.dtEnd - _nextBuilding.dtStart).TotalSeconds;
            double percent = 1 - remaining / total;
            string procent = percent.ToString("P0");
            upgradeText.text = procent;
            string formatted = Utilities.FormatTime(remaining);
            countdown.text = formatted;
        }

        private void SetAdditionalInfo() {
            // Buildings at level 0 or below hide the stats area. A clazz not handled below leaves
            // it unchanged.
            if (_model.level <= 0) {
                additionalContainer.SetActive(false);
                return;
            }

            switch (_con.clazz) {
                case "production":
                    SetProductionAdditional();
                    break;
                case "shelf":
                    SetShelfAdditional();
                    break;
                case "transport":
                    SetTransportAdditional();
                    break;
                case "storage":
                    SetStorageAdditional();
                    break;
            }
        }

        private void SetProductionAdditional() {
            additionalInfo.text = Models.i18n.Get("outpost.resourceData.text", "prod", _model.primaryEffect.ToString("N0"));
        }

        private void SetShelfAdditional() {
            int wares = _model.wares;
            int maxWares = _model.maxWares;
            // The float cast avoids integer division. For example, 150 of 600 fills the slider to
            // 0.25 instead of 0.
            additional.value = wares / (float)maxWares;
            additionalInfo.text = wares.ToString("N0") + " | " + maxWares.ToString("N0");
        }

        private void SetTransportAdditional() {
            additionalInfo.text = _model.primaryEffect.ToString("N0");
        }

        private void SetStorageAdditional() {
            // Storage shows the town-wide stock and capacity of its resource, not a per-building
            // value.
            int wares = Models.town.wares[_con.resource];
            int maxWares = Models.town.maxWares[_con.resource];
            additional.value = wares / (float)maxWares;
            additionalInfo.text = wares.ToString("N0") + " | " + maxWares.ToString("N0");
        }

        public void OnUpgradeBuildingClick() {
            BuildingHelper.HandleUpgrade(upgradeButton, _model);
        }

        public void OnCompleteClick() {
            BuildingHelper.HandleUpgrade(completeButton, _model);
        }
    }
}
