/*
 * Drives the attack setup screen, using battle units and attack positions. Init stores the
 * BattleStartController, resets every selector to zero, hides the amount selector and the start
 * button, and wires the given callback to the start button; OnDisable removes it. Picking a unit
 * opens the amount selector. Confirm, remove and cancel apply changes through the controller,
 * update the selectors, and show the start button only while at least one attacker is assigned.
 * UpdateMaxUnits pushes a new cap to the amount selector and to every selector.
 */
using System.Linq;
using RSG.Promises;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using battle;
using battle.start;
using drataVio.models;
using drataVio.core;

namespace prefabs {
    public class BattleStartHud : MonoBehaviour {
        //control
        public UnitSelector[] unitSelectors;
        public battle.UnitAmountSelector unitAmountSelector;

        [Header("Visibility")]
        public GameObject attackers;

        [Header("Control")]
        public Button startButton;
        public Button closeButton;

        //boosters
        public BoosterController booster;

        public BattlePartyOverlayController opponentNamePlate;

        private BattleStartController _controller;

        void OnDisable() {
            // Pairs with the AddListener in Init, so re-enabling and calling Init again does not
            // stack a second copy of the callback.
            startButton.onClick.RemoveAllListeners();
        }

        public void Init(BattleStartController controller, UnityAction startButtonCallback) {
            _controller = controller;

            InitAttackers();

            unitAmountSelector.SetActive(false);

            startButton.SetActive(false);
            attackers.SetActive(true);

            startButton.onClick.AddListener(startButtonCallback);
        }

        private void InitAttackers() {
            foreach(var selector in unitSelectors) {
                // Each selector starts unselected, enabled and at zero out of the town's battle
                // units, and locked unit types are hidden.
                selector.Reset();
                selector.SetActive(Models.con.units[selector.name].IsUnlocked());
                selector.SetSlider(0, UnitClass.BATTLE.GetUnitCount());
            }
        }

        private void UpdateSelectors(string lastModifiedType, int lastModifiedTypeCount) {
            // Here the limit is the town's battle unit count.
            var townDefUnits = UnitClass.BATTLE.GetUnitCount();

            var unitSelector = unitSelectors.First(x => x.name == lastModifiedType);
            unitSelector.SetSlider(lastModifiedTypeCount, townDefUnits);
            unitSelector.Select(lastModifiedTypeCount > 0);
            unitSelector.PlayActionEffect();

            // Once the limit is reached, only visible selectors that already have units stay
            // clickable.
            var maxReached = _controller.GetAssignedUnitsCount() >= townDefUnits;

            unitSelectors.Where(x => x.gameObject.activeSelf)
            .Each(x => {
                x.Enable(!maxReached || x.HasAssignedUnits);
            });

        }

        private void CloseUnitAmountSelector() {
            attackers.SetActive(true);
            unitAmountSelector.Close();
            // The start button is shown only while at least one attacker is assigned.
            startButton.SetActive(_controller.GetAssignedUnitsCount() > 0);
        }

        /// <summary>
        /// Only the maxima change and current slider values stay as they are; the amount selector
        /// applies the new total on its next SetData.
        /// </summary>
        public void UpdateMaxUnits(int newVal) {
            unitAmountSelector.SetMaxUnits(newVal);
            foreach(var selector in unitSelectors) {
                selector.SetMaxUnits(newVal);
            }
        }

        public void OnUnitSelectorClick(UnitSelector selector) {
            scene.audio.Sound.BUTTON.Play();

            var selectedUnitName = selector.name;
            var selectedUnit = Models.con.units[selectedUnitName];

            var currUnitController = _controller.battleController.battleUnits.FirstOrDefault(x => x.model.type == selectedUnit.type);

            startButton.SetActive(false);
            attackers.SetActive(false);
            unitAmountSelector.SetActive(true);
            unitAmountSelector.SetData(selectedUnit, currUnitController, _controller.GetAssignedUnitsCount());
        }

        public void OnRemoveUnitClick() {
            scene.audio.Sound.BUTTON.Play();

            // Closing leaves the selected unit controller readable on the next line.
            CloseUnitAmountSelector();
            var controller = unitAmountSelector.GetUnitController();

            if(controller) {
                _controller.battleController.RemoveBattleUnit(controller);
                _controller.AdjustAttackerPositions();
                UpdateSelectors(controller.model.type, 0);
            }

            startButton.SetActive(_controller.GetAssignedUnitsCount() > 0);
        }

        public void OnCancelUnitSelectionClick() {
            scene.audio.Sound.BUTTON.Play();
            CloseUnitAmountSelector();
        }

        public void OnConfirmUnitSelectionClick() {
            scene.audio.Sound.BUTTON.Play();

            var model = unitAmountSelector.ToUnitModel();
            var controller = unitAmountSelector.GetUnitController();

            // An existing unit set to zero is removed, an existing unit with a new amount is
            // updated, and a new type goes to the first unused attack position.
            if(controller && model.startAmount == 0) {
                _controller.battleController.RemoveBattleUnit(controller);
                _controller.AdjustAttackerPositions();
            } else if(controller) {
                controller.SetData(model);
                _controller.OnUnitPageSubmit(controller.position, model.type, model.startAmount);
            } else {
                _controller.OnUnitPageSubmit(_controller.GetFirstUnusedPosition(), model.type, model.startAmount);
            }

            // Reports 0 after a removal, which can re-enable the other selectors.
            UpdateSelectors(model.type, model.startAmount);
            CloseUnitAmountSelector();
            startButton.SetActive(_controller.GetAssignedUnitsCount() > 0);
        }
    }
}
