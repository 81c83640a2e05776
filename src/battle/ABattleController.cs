/*
 * Base for the battle scene controllers: subclasses supply camera, view and lifecycle behaviour,
 * while this class owns the unit GameObjects. Battle and defense units are kept in two
 * dictionaries keyed by unit type, so each side has at most one UnitController per type. Placing a
 * known type reuses and updates its instance, while an unknown type instantiates a prefab under
 * unitsContainer. Removing a unit destroys its GameObject and drops its dictionary entry together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using battle.play;
using battle.start;
using drataVio.core;
using drataVio.models;
using drataVio.models.profiles;
using drataVio.models.types;
using RSG;
using scene;
using UnityEngine;

namespace battle {
    public abstract class ABattleController : MonoBehaviour {
        [Header("Base settings")]
        public AView view;
        public BattlePlayController battlePlay;
        public BattleStartController battleStart;

        [Header("Units")]
        public GameObject unitsContainer;
        public GameObject[] unitPrefabs;
        public GameObject[] unitNpcPrefabs;

        [Header("Positions")]
        public PositionController waitingPosition;

        /// <summary>
        /// The prefab type only chooses between the unitNpcPrefabs and unitPrefabs arrays.
        /// </summary>
        public enum UnitPrefabType {
            NPC = 0,
            PLAYER = 1,
        }

        public abstract bool IsActive();
        public abstract void ResetCamera();
        public abstract void PanCameraToMiddle();
        public abstract void PanCameraToEnd();
        public abstract void HideViews();
        public abstract void Clear();
        public abstract BattleStartController ShowStart();
        public abstract BattlePlayController ShowPlay();

        private readonly Dictionary<string, UnitController> _battleUnits = new Dictionary<string, UnitController>();
        /// <summary>
        /// Returns the live value collection, which reflects later placements and removals. It must
        /// not be enumerated while units are being added or removed.
        /// </summary>
        public ICollection<UnitController> battleUnits {
            get { return _battleUnits.Values; }
        }
        private readonly Dictionary<string, UnitController> _defenseUnits = new Dictionary<string, UnitController>();
        public ICollection<UnitController> defenseUnits {
            get { return _defenseUnits.Values; }
        }

        public bool IsBattleUnitAssigned(string type) {
            return _battleUnits.ContainsKey(type);
        }

        public bool IsDefenseUnitAssigned(string type) {
            return _defenseUnits.ContainsKey(type);
        }

        /// <summary>
        /// Reads the amount from the placed defender's model, and returns 0 when no defender of
        /// that type is placed.
        /// </summary>
        public int GetAssignedDefenderCount(string unitType) {
            return IsDefenseUnitAssigned(unitType) ? _defenseUnits[unitType].model.amount : 0;
        }

        public UnitController PlaceBattleUnit(UnitPrefabType type, UnitModel unitModel, PositionController position) {
            return PlaceUnit(_battleUnits, Models.con.battleUnits, waitingPosition.transform, type, unitModel, position);
        }

        public UnitController PlaceDefenseUnit(UnitPrefabType type, UnitModel unitModel, PositionController position) {
            return PlaceUnit(_defenseUnits, Models.con.defenseUnits, waitingPosition.transform, type, unitModel, position);
        }

        private UnitController PlaceUnit(
            Dictionary<string, UnitController> units, Constants.Unit[] conUnits, Transform spawnPoint,
            UnitPrefabType type, UnitModel unitModel, PositionController position) {

            // An existing unit of this type is given the new model and position instead of being
            // duplicated.
            if (units.TryGetValue(unitModel.type, out var unit)) {
                unit.SetData(unitModel, position);
                return unit;
            }

            // The prefab index is the type's position in the given constants array, so both prefab
            // arrays must follow the same order. A type missing from that array yields -1, and the
            // array access then throws.
            var i = Array.FindIndex(conUnits, e => e.type == unitModel.type);
            unit = unitsContainer.AddInstance<UnitController>(type == UnitPrefabType.NPC ? unitNpcPrefabs[i] : unitPrefabs[i]);
            unit.SetData(unitModel, position);

            units.Add(unitModel.type, unit);
            return unit;
        }


        /// <summary>
        /// The key comes from unit.model.type, so the unit must still hold the model it was placed
        /// with. Destroy takes effect at the end of the frame, while the entry is removed at once.
        /// </summary>
        public void RemoveBattleUnit(UnitController unit) {
            Destroy(unit.gameObject);
            _battleUnits.Remove(unit.model.type);
        }

        public void RemoveDefenseUnit(UnitController unit) {
            Destroy(unit.gameObject);
            _defenseUnits.Remove(unit.model.type);
        }

        public void RemoveAllUnits() {
            foreach (var unit in _battleUnits.Values) {
                // Unity's bool conversion skips units whose GameObject was already destroyed
                // elsewhere.
                if (unit) {
                    Destroy(unit.gameObject);
                }
            }
            foreach (var unit in _defenseUnits.Values) {
                if (unit) {
                    Destroy(unit.gameObject);
                }
            }

            _battleUnits.Clear();
            _defenseUnits.Clear();
        }

        /// <summary>
        /// Any profile that is not an NpcProfile counts as a player.
        /// </summary>
        public UnitPrefabType GetUnitPrefabType(IProfile profile) {
            return profile is NpcProfile
                ? UnitPrefabType.NPC
                : UnitPrefabType.PLAYER;
        }

        /// <summary>
        /// Linear search by reference that returns null when no unit stands at that position.
        /// </summary>
        public UnitController GetBattleUnitByPosition(PositionController position) {
            return _battleUnits.Values.FirstOrDefault(e => e.position == position);
        }

        public UnitController GetDefenseUnitByPosition(PositionController position) {
            return _defenseUnits.Values.FirstOrDefault(e => e.position == position);
        }
    }
}
