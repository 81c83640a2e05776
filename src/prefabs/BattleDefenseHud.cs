/*
 * Drives the defense setup screen. Init stores the BattleDefenseController, sets each unlocked
 * unit selector from the defenders already placed, fills the name plate and subscribes UpdateState
 * to booster toggles; OnDisable undoes the subscription. Clicking a selector hides the defenders
 * panel and opens the amount selector for that unit type, given the current assigned total.
 * Confirm, remove and cancel close it again, apply any change through the controller, update the
 * selectors, and recompute the plate counts, save button and save-state marker.
 */
using System.Linq;
using RSG.Promises;
using UnityEngine;
using UnityEngine.UI;
using battle;
using battle.defense;
using drataVio.models;
using static drataVio.models.All;
using drataVio.core;

namespace prefabs {
    public class BattleDefenseHud : MonoBehaviour {
        [Header("Basic")]
        //control
        public UnitSelector[] unitSelectors;
        public battle.UnitAmountSelector unitAmountSelector;
        public Button closeButton;

        [Header("Visualization")]
        public GameObject defenders;
        public BattlePartyOverlayController myNamePlate;

        [Header("Boosters")]
        public BoosterController booster;

        [Header("Saving")]
        public Button saveButton;
        public Image saveStateImage;

        private BattleDefenseController _controller;

        /// <summary>
        /// Clears every save-button listener and detaches from the static booster event, so a
        /// disabled HUD no longer reacts to booster toggles.
        /// </summary>
        void OnDisable() {
            saveButton.onClick.RemoveAllListeners();
            BoosterButtonController.Changed -= UpdateState;
        }

        /// <summary>
        /// maxUnits caps the selector sliders and the amount selector; every click handler uses
        /// _controller, so Init has to run first.
        /// </summary>
        public void Init(BattleDefenseController controller, int maxUnits) {
            _controller = controller;
            InitDefenders(maxUnits);

            myNamePlate.SetData(Models.user, 0);

            unitAmountSelector.SetActive(false);
            // The amount selector subtracts already assigned units from this total to get its free
            // spots.
            unitAmountSelector.SetMaxUnits(maxUnits);

            UpdateUiComponents();

            BoosterButtonController.Changed += UpdateState;
        }

        private void InitDefenders(int maxUnits) {
            defenders.SetActive(true);

            foreach(var selector in unitSelectors) {
                // Each selector's GameObject name is the unit key into the config unit table.
                var model = Models.con.units[selector.name];
                var unlocked = model.IsUnlocked();
                selector.SetActive(unlocked);
                // Locked units are hidden and skipped.
                if(!unlocked) continue;

                var unitsCount = _controller.battleController.GetAssignedDefenderCount(selector.name);
                selector.SetSlider(unitsCount, maxUnits);
                // Unlocked types show the count already placed, and they are highlighted and
                // clickable only when that count is above zero.
                selector.Select(unitsCount > 0);
                selector.Enable(unitsCount > 0);
            }
        }

        /// <summary>
        /// Requires a selector named after the changed type, because First throws when none
        /// matches. Once the assigned total reaches the town's defense unit count, every visible
        /// selector with no units is disabled, so only types already placed stay editable. For
        /// example, with 20 defense units and 20 assigned, empty selectors grey out and filled ones
        /// stay clickable.
        /// </summary>
        private void UpdateSelectors(string lastModifiedType, int lastModifiedTypeCount) {
            var townDefUnits = UnitClass.DEFENSE.GetUnitCount();

            var unitSelector = unitSelectors.First(x => x.name == lastModifiedType);
            unitSelector.SetSlider(lastModifiedTypeCount, townDefUnits);
            unitSelector.Select(lastModifiedTypeCount > 0);
            unitSelector.PlayActionEffect();

            var maxReached = _controller.GetAssignedUnitsCount() >= townDefUnits;

            unitSelectors.Where(x => x.gameObject.activeSelf)
            .Each(x => {
                x.Enable(!maxReached || x.HasAssignedUnits);
            });

        }

        private void CloseUnitAmountSelector() {
            defenders.SetActive(true);
            unitAmountSelector.Close();
            UpdateUiComponents();
        }

        private void UpdateState() {
            // The marker shows only when the controller reports no unit changes and no booster
            // button is dirty.
            saveStateImage.SetActive(!_controller.UnitsDirty() && !booster.dirty);
        }

        /// <summary>
        /// The plate's start field shows the town's defense units, losses shows the placed units
        /// and current shows the rest; 30 and 12 give 30, 12 and 18.
        /// </summary>
        private void UpdateUiComponents() {
            var placedUnits = _controller.GetAssignedUnitsCount();
            var maxUnits = UnitClass.DEFENSE.GetUnitCount();

            myNamePlate.start.text = maxUnits.ToString("N0");
            myNamePlate.losses.text = placedUnits.ToString("N0");
            myNamePlate.current.text = (maxUnits - placedUnits).ToString("N0");

            // Saving is offered only while at least one defender is placed.
            saveButton.SetActive(placedUnits > 0);

            UpdateState();
        }

        public void OnUnitSelectorClick(UnitSelector selector) {
            scene.audio.Sound.BUTTON.Play();

            var selectedUnitName = selector.name;
            var selectedUnit = Models.con.units[selectedUnitName];

            // Returns null when no defender of this type is placed yet, which tells the amount
            // selector to add a new one.
            var currUnitController = _controller.battleController.defenseUnits.FirstOrDefault(x => x.model.type == selectedUnit.type);

            // CloseUnitAmountSelector brings the defenders panel back and recalculates the save
            // button.
            saveButton.SetActive(false);
            defenders.SetActive(false);
            unitAmountSelector.SetActive(true);
            unitAmountSelector.SetData(selectedUnit, currUnitController, _controller.GetAssignedUnitsCount());
        }

        public void OnRemoveUnitClick() {
            scene.audio.Sound.BUTTON.Play();

            // Closing only resets the slider and hides it; the unit controller reference survives,
            // so it can still be read on the next line.
            CloseUnitAmountSelector();
            var controller = unitAmountSelector.GetUnitController();

            if(controller) {
                _controller.battleController.RemoveDefenseUnit(controller);
                _controller.AdjustDefenderPositions();
                // Setting the selector to zero re-enables the others once the total drops below
                // the maximum.
                UpdateSelectors(controller.model.type, 0);
            }
            UpdateUiComponents();
        }

        public void OnCancelUnitSelectionClick() {
            scene.audio.Sound.BUTTON.Play();
            CloseUnitAmountSelector();
        }

        public void OnConfirmUnitSelectionClick() {
            scene.audio.Sound.BUTTON.Play();

            var model = unitAmountSelector.ToUnitModel();
            var controller = unitAmountSelector.GetUnitController();

            // There are three cases. An existing unit set to zero is removed and the positions are
            // re-laid out. An existing unit with a new amount is updated in place. A new type goes
            // to the first unused defense position.
            if(controller && model.startAmount == 0) {
                _controller.battleController.RemoveDefenseUnit(controller);
                _controller.AdjustDefenderPositions();
            } else if(controller) {
                controller.SetData(model);
                _controller.OnUnitPageSubmit(controller.position as DefensePositionController, model.type, model.startAmount);
            } else {
                _controller.OnUnitPageSubmit(_controller.GetFirstUnusedPosition(), model.type, model.startAmount);
            }

            // Runs for all three cases with the picked amount, which is 0 after a removal.
            UpdateSelectors(model.type, model.startAmount);
            CloseUnitAmountSelector();
            UpdateUiComponents();
        }

        public void OnSaveDefenseClick() {
            scene.audio.Sound.BUTTON.Play();

            _controller.SaveDefense();
        }
    }
}
