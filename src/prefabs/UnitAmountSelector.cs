/*
 * Amount picker for one unit type, used by both the attack and defense HUDs. SetData takes the
 * unit config, the unit controller already placed (if any) and the total already assigned, then
 * sets the slider range from the free spots left of _townUnits, which SetMaxUnits sets. The slider
 * handler swaps between the remove and confirm buttons. The HUDs read the picked amount through
 * ToUnitModel and the placed unit through GetUnitController. Enabling and disabling shows and
 * hides the closing pane.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using drataVio.models;
using drataVio.core;

namespace prefabs {

    namespace battle {
        public class UnitAmountSelector : MonoBehaviour {
            public Image unitImage;
            public Slider slider;
            public Text unitsNum;
            public DamageMatrix damageMatrix;
            public Button confirmButton;
            public Button removeButton;
            public Button closingPane;

            private drataVio.models.Constants.Unit _unitCon;
            private global::battle.UnitController _unit;

            private int _townUnits;  //max amount of units you have in town (battle or defense)

            void OnEnable() {
                closingPane.SetActive(true);
            }

            void OnDisable() {
                closingPane.SetActive(false);
            }

            public void Close() {
                // Only the slider resets; _unit stays, because the HUDs read it right after
                // closing.
                slider.value = 0;
                this.SetActive(false);
            }

            public void SetData(Constants.Unit unit, global::battle.UnitController assignedUnit, int alreadyAssigned) {
                _unitCon = unit;
                _unit = assignedUnit;

                // A defense unit type with no battle unit of the same type uses the face icon of
                // its mapped battle unit.
                var fixtName = Models.con.battleUnits.Any(x => x.type == unit.type) ? unit.type : Models.con.defenseUnit2battleUnit[unit.type];
                unitImage.sprite = scene.ResourceHolder.unitFaceActiveIconsNamed[fixtName];

                damageMatrix.ShowWith(unit);

                // Example: 20 town units, 12 assigned and a placed unit with 5 gives max 5 + 8 =
                // 13 and value 5. Without a placed unit, the slider starts at its maximum, which
                // is all 8 free spots.
                var spotsLeft = _townUnits - alreadyAssigned;
                if(_unit && _unit.model.startAmount > 0) {
                    slider.maxValue = _unit.model.startAmount + spotsLeft;
                    slider.value = _unit.model.startAmount;
                } else {
                    slider.value = slider.maxValue = spotsLeft;
                }
            }

            public void SetMaxUnits(int newVal) {
                _townUnits = newVal;
            }

            public void SetImage(Sprite image) {
                unitImage.sprite = image;
            }

            public global::battle.UnitController GetUnitController() {
                return _unit;
            }

            public global::battle.UnitModel ToUnitModel() {
                // The party type is fixed to OPPONENT, and the cast truncates the slider value to
                // a whole count.
                return new global::battle.UnitModel(global::battle.BattlePartyType.OPPONENT, _unitCon.type, (int) slider.value);
            }

            public void OnSliderChange() {
                unitsNum.text = slider.value.ToString("N0");
                unitsNum.alignment = slider.value > slider.maxValue / 2 ? TextAnchor.MiddleLeft : TextAnchor.MiddleRight;
                // Remove shows only while the slider equals the placed unit's current amount. With
                // 5 placed, 5 offers remove and 7 offers confirm; without a placed unit, confirm
                // always shows.
                removeButton.SetActive(_unit && (int) slider.value == _unit.model.startAmount);
                confirmButton.SetActive(!removeButton.isActiveAndEnabled);
            }
        }
    }
}
