/*
 * Lets the player place town defense units on fixed positions and save the arrangement. The placed
 * units live in the town battle controller; this class places, replaces and removes them and
 * compares them with the town's saved defense. On a town change it rebuilds placement from town
 * data and reinitialises the HUD, but stops once local edits differ from the town, until a save
 * turns it back on. Saving sends amounts, positions and active boosters as one action.
 */
using drataVio.core.actions;
using drataVio.models;
using prefabs;
using scene.audio;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace battle.defense
{
    public class BattleDefenseController : MonoBehaviour
    {
        public TownBattleController battleController;

        [Header("Positions")] public DefensePositionController[] positions;

        [Header("Camera")] public Transform defaultShootAtPoint;

        private Vector2 _touchStartPos;
        private bool _allowTownChanges;

        // Convenience
        public BattleDefenseHud DefenseUi { get { return scene.ui.UiController.battleDefense; } }

        /** Unity */
        void Awake()
        {
            // Positions are bound to constants by index, so the constants list needs at least as
            // many entries as the positions array.
            for (int i = 0, l = positions.Length; i < l; i++)
                positions[i].SetData(this, Models.con.defensePositions[i]);
        }

        void OnEnable()
        {
            _allowTownChanges = true;
            battleController.EnableFillFighters(false);
            Town.Changed += OnTownChange;
        }

        void OnDisable()
        {
            Town.Changed -= OnTownChange;
        }

        /** Public */
        private void OnTownChange()
        {
            if (!_allowTownChanges)
                return;

            InitPositions();
            // Town changes keep being applied only while units and boosters match the town; once
            // either differs, later town updates no longer overwrite the edits.
            _allowTownChanges = !UnitsDirty() && !DefenseUi.booster.dirty;
            DefenseUi.Init(this, UnitClass.DEFENSE.GetUnitCount());
        }

        /// <summary>
        /// Any amount or position mismatch counts, as does a different number of types, e.g. three
        /// town types above zero against two placed units.
        /// </summary>
        public bool UnitsDirty()
        {
            // Compare defence units to town
            foreach (var unit in battleController.defenseUnits)
            {
                // Amount
                if (unit.model.amount != Models.town.defenseUnits[unit.model.type])
                    return true;

                // Position
                else if (unit.position.con.position != Models.town.defensePositions[unit.model.type])
                    return true;
            }

            // Check for missing / additional units
            return Models.town.GetDefenseUnits().Count(e => e.Value > 0) != battleController.defenseUnits.Count;
        }

        /// <summary>
        /// Each town entry's position value is an index into positions; an entry with 0 units
        /// removes whatever unit sits in that slot.
        /// </summary>
        private void InitPositions()
        {
            // Position defenders and counterstrikers
            foreach (var units in Models.town.GetDefenseUnits())
                SetUnitToPosition(
                    positions[Models.town.defensePositions[units.Key]],
                    units.Key, units.Value);
        }

        /// <summary>
        /// Returns the first slot in array order with no unit, or null when all are taken.
        /// </summary>
        public DefensePositionController GetFirstUnusedPosition()
        {
            // Get first position without unit
            return positions.FirstOrDefault(x => battleController.GetDefenseUnitByPosition(x) == null);
        }

        public void AdjustDefenderPositions()
        {
            // Adjust units to equal and continious positions (remove gaps)
            DefensePositionController target = null;
            // target is the latest empty slot seen; each unit met after one is placed there with
            // its type and start amount, and its own slot becomes the next target.
            foreach (var position in positions)
            {
                var unit = battleController.GetDefenseUnitByPosition(position);
                if (unit && target)
                {
                    SetUnitToPosition(target, unit.model.type, unit.model.startAmount);
                    target = position;
                }
                else if (!unit)
                    target = position;
            }
        }

        public void OpenBattleDefenceUnitPage(DefensePositionController position)
        {
            if (UnitClass.DEFENSE.GetUnitCount() <= 0)
            {
                Dialog.Error(Models.i18n.Get("errNoDefenseUnits"));
                return;
            }

            // Check if clicked position is assigned
            var unitAtPosition = battleController.GetDefenseUnitByPosition(position);
            // A filled slot counts as available; otherwise an unlocked type not yet placed is
            // needed.
            var anyPositionAvailable = unitAtPosition != null;
            foreach (var unit in Models.con.defenseUnits)
            {
                if (!IsTypeAssigned(unit.type) && unit.IsUnlocked())
                {
                    anyPositionAvailable = true;
                    break;
                }
            }
            if (!anyPositionAvailable)
                return;

            var assignedUnits = battleController.defenseUnits.Sum(e => e.model.amount);
            // Free units are owned defense units minus those placed, e.g. 50 owned and 30 placed
            // leaves 20.
            var availableUnits = UnitClass.DEFENSE.GetUnitCount() - assignedUnits;
            if (availableUnits <= 0 && unitAtPosition == null)
                return;
        }

        public void OnUnitPageSubmit(DefensePositionController positionController, string unitType, int unitNumber)
        {
            SetUnitToPosition(positionController, unitType, unitNumber);
        }

        private void SetUnitToPosition(DefensePositionController positionController, string unitType, int unitNumber)
        {
            // Cases: 0 removes an existing unit, the same type only updates its amount, a
            // different type is replaced, and 0 on an empty slot does nothing.
            var oldUnit = battleController.GetDefenseUnitByPosition(positionController);
            if (oldUnit)
            {
                if (unitNumber == 0)
                {
                    // Is final 0 unit
                    battleController.RemoveDefenseUnit(oldUnit);
                    return;
                }

                if (oldUnit.model.type == unitType)
                {
                    // Is unit update
                    oldUnit.model.amount = unitNumber;
                    return;
                }

                // Is position switch -->
                battleController.RemoveDefenseUnit(oldUnit);
                oldUnit = null;
            }

            if (unitNumber == 0)
                return;

            var unitModel = new UnitModel(BattlePartyType.OWN, unitType, unitNumber);
            // New units belong to the own party and are warped straight to the slot, facing the
            // default shoot-at point.
            oldUnit = battleController.PlaceDefenseUnit(ABattleController.UnitPrefabType.PLAYER, unitModel, positionController);
            oldUnit.WarpToPosition(positionController);
            oldUnit.transform.LookAt(defaultShootAtPoint);
        }

        public void SaveDefense()
        {
            Sound.BUTTON.Play();
            SetTownDefense();
        }

        private void SetTownDefense()
        {
            if (battleController.defenseUnits.Count == 0)
                return;
            if (!UnitsDirty() && !DefenseUi.booster.dirty)
                return;

            // Warp after change
            _allowTownChanges = true;
            var boosters = DefenseUi.booster.GetActiveBoosters();
            // Town changes were turned back on above so the update after saving rebuilds
            // placement; both dictionaries are keyed by type, so two placed units of one type
            // would make ToDictionary throw.
            new SetTownDefense(
                    new ActionButton(DefenseUi.saveButton),
                    battleController.defenseUnits.ToDictionary(e => e.model.type, e => e.model.amount),
                    battleController.defenseUnits.ToDictionary(
                        e => e.model.type, e => e.position.con.position),
                    boosters)
                .Run();
        }

        public bool IsTypeAssigned(string unitType)
        {
            return battleController.IsDefenseUnitAssigned(unitType);
        }

        public int GetAssignedUnitsCount()
        {
            return battleController.defenseUnits.Sum(e => e.model.amount);
        }
    }
}
