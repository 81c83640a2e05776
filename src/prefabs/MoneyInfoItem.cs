/*
 * One row on the money page, showing a single money building's name, level, energy-scaled
 * production and storage fill.
 */
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using static drataVio.models.Town;
using models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs {
    public class MoneyInfoItem : MonoBehaviour {
        public Text buildingName;
        public Text productionDisplay;
        public Slider storageDisplay;
        public Text storageText;
        public Text levelText;

        private Building _building;

        public void Init(Building building, float townEnergyLevel) {
            _building = building;

            // Matches the page total's formula, e.g. primaryEffect 200 at energy 0.5 gives 100.
            float production = building.primaryEffect * townEnergyLevel;
            int wares = building.wares;
            int maxWares = building.maxWares;

            // A full store shows a red "0". The assignment below keeps that text unless the
            // building is unbuilt (level 0).
            if (wares == maxWares) {
                productionDisplay.text = "0".Color(BraretiaColor.RED);
            }

            buildingName.text = building.GetName();
            levelText.text = (building.level > 0) ? building.level.ToString() : "-";
            // Otherwise production is shown as localized text when positive, or "-" when zero or
            // less.
            if (wares != maxWares || building.level == 0) productionDisplay.text = (production > 0) ?
                Models.i18n.Get("outpost.resourceData.text", "prod", production.ToString("N0")) :
                "-";
            storageDisplay.SetActive(building.level > 0);
            storageDisplay.maxValue = maxWares;
            storageDisplay.value = wares;
            storageText.text = (building.level > 0) ? wares.ToString("N0") + " / " + maxWares.ToString("N0") : "-";

            // Unbuilt buildings are drawn with the semi-transparent white variant so they read as
            // inactive.
            var color = (building.level > 0) ? BraretiaColor.WHITE : BraretiaColor.WHITE_A64;

            storageText.color = levelText.color = productionDisplay.color = buildingName.color = color;
        }

        public void OnFetchClick() {
            // Fetching needs more than 1% of the town's money production stored in this building
            // and room left in the town store; otherwise nothing is sent.
            if (_building.wares <= 0.01 * Models.town.maxProduction["money"]) {
                return;
            }

            if (Models.town.wares.money >= Models.town.maxWares.money) {
                return;
            }

            new TransferWares(_building.type).Run();
        }
    }
}
