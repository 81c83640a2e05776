/*
 * Describes the two unit categories, battle and defense, as fixed instances. Each one pairs a key
 * name, a queue entry class and a title text ID. Counts are read live from the shared town model:
 * current units, recruitable units keyed by the name, and units still queued, which add up to the
 * maximum. The two lookups map a stored name or a building type to the same instances, so callers
 * can compare them with ==.
 */
using System;
using System.Linq;
using drataVio.models.profiles;
using drataVio.models.types;
using NextEntry = drataVio.models.types.NextEntry;

namespace drataVio.models {
    public sealed class UnitClass {
        /// <summary>
        /// Built during type initialization, so Models.con must already hold both unit arrays the
        /// first time UnitClass is touched.
        /// </summary>
        public static readonly UnitClass BATTLE = new UnitClass("battle", NextEntry.Clazz.unitBattle, "title.offense",
            Models.con.battleUnits);
        public static readonly UnitClass DEFENSE = new UnitClass("defense", NextEntry.Clazz.unitDefense, "title.defense",
            Models.con.defenseUnits);

        private readonly string _name;
        private readonly NextEntry.Clazz _nextClass;
        private readonly string _titleID;
        private readonly Constants.Unit _firstUnit;

        private UnitClass(string name, NextEntry.Clazz nextClass, string titleID, Constants.Unit[] units) {
            this._name = name;
            this._nextClass = nextClass;
            this._titleID = titleID;
            // Only the first element is kept; an empty array throws here and fails type
            // initialization.
            this._firstUnit = units[0];
        }

        public override string ToString() {
            return _name;
        }

        public string GetTitle() {
            return Models.i18n.Get(_titleID);
        }

        public Constants.Unit GetFirstUnit() {
            return _firstUnit;
        }

        //
        // Note, on the backend, available units in barracks or defense are distributed in town.recruitableUnits,
        // not directly in town.defenseUnits / town.battleUnits
        //
        public int GetRecruitableUnitCount() {
            return Models.town.recruitableUnits[_name];
        }

        public int GetUnitCount() {
            // Reference comparison is enough because only BATTLE and DEFENSE exist.
            return this == BATTLE ? Models.town.GetBattleUnits().Values.Sum() : Models.town.GetDefenseUnits().Values.Sum();
        }

        public int GetNextUnitCount() {
            // Sums the units still left across every queue entry of this class; for example,
            // entries with 3 and 2 left give 5.
            return Models.town.next.Values
                .Where(n => n.clazz == _nextClass)
                .Sum(n => n.GetNumLeft());
        }
        
        public int GetMaxUnitCount() {
            return this.GetUnitCount() + this.GetRecruitableUnitCount() + this.GetNextUnitCount();
        }

        public Town.NextEntry GetNext() {
            return Models.town.GetNext(_nextClass);
        }

        public static UnitClass FromString(string name) {
            switch (name) {
                case "battle": return UnitClass.BATTLE;
                case "defense": return UnitClass.DEFENSE;
                default: throw new ArgumentException("name = " + name);
            }
        }

        public static UnitClass FromBuildingType(string name) {
            switch (name) {
                // Buildings map differently from names: barracks yields BATTLE.
                case "barracks": return UnitClass.BATTLE;
                case "defense": return UnitClass.DEFENSE;
                default: throw new ArgumentException("name = " + name);
            }
        }
    }
}
