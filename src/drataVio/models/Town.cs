/*
 * Models the player's town: buildings, battle and defense units, queued jobs in next, wares with
 * their caps, and unit training, and derives game values from them. Building and NextEntry reach
 * back into the global Models.town, Models.con and Models.i18n, so those must be loaded before
 * their helpers run. Upgrade checks combine building requirements, map outposts and running
 * building jobs. Energy balances each building's signed energy value. Training points weigh the
 * trainingGrounds primary effect against the sum over training.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using UnityEngine;

using drataVio.core;
using drataVio.core.actions;
using drataVio.models.manager;
using drataVio.models.types;

using prefabs;
using Newtonsoft.Json;


namespace drataVio.models {

    /**
     * User Town model
     */
    public sealed class Town : ChangeEventSource<Town> {
        // buildings
        public Dictionary<string, Building> buildings;

        // units
        public Dictionary<string, int> battleUnits;
        public Dictionary<string, int> defenseUnits;
        public Dictionary<string, int> defensePositions;
        public string[] defenseBoosters;
        public Dictionary<string, int> recruitableUnits;

        // next entries
        public Dictionary<int, NextEntry> next;

        // resources
        public Ware wares;
        public Ware maxWares;
        public Dictionary<string, double> maxProduction;

        // training
        public Dictionary<string, UnitTraining> training;

        /// <summary>
        /// Result of MayUpgrade; None means every check passed, and any other value names the first
        /// check that failed.
        /// </summary>
        public enum FailureReason { None, Outpost, MaxLevel, Requirements, Upgrading }

        /// <summary>
        /// Training points that one unit type has put into power, health and medEvac; training maps
        /// unit types to these.
        /// </summary>
        public class UnitTraining {
            public int power;
            public int health;
            public int medEvac;

            [JsonConstructor]
            public UnitTraining(int power, int health, int medEvac) {
                this.power = power;
                this.health = health;
                this.medEvac = medEvac;
            }

            public UnitTraining(UnitTraining ut) : this(ut.power, ut.health, ut.medEvac) { }

            /// <summary>
            /// Points spent on this unit type, e.g. 3 + 2 + 1 gives 6; JsonIgnore keeps this
            /// derived sum out of serialized data.
            /// </summary>
            [JsonIgnore]
            public int total { get { return power + health + medEvac; } }

            public UnitTraining Clone() {
                return new UnitTraining(this);
            }

            /// <summary>
            /// Value equality over the three point fields; null is never equal.
            /// </summary>
            public bool Equals(UnitTraining t) {
                if (t == null) return false;
                return power == t.power && health == t.health && medEvac == t.medEvac;
            }
        }

        public sealed class Building {
            // general
            public string type;
            public int level = 0;

            // upgrade stuff
            public int upgradeDuration;
            public Ware upgradeCosts;
            public Dictionary<string, int> buildingRequirements;

            // specific stuff
            public int energy;

            // effect
            public float primaryEffect;
            public float nextPrimaryEffect;

            // storage
            public int shelfEffect;
            public int nextShelfEffect;

            /// <summary>
            /// Stored amount for this building type from Models.wares.buildings; a type missing
            /// there reads as 0 because TryGetValue leaves i at its default.
            /// </summary>
            public int wares {
                get {
                    int i;
                    Models.wares.buildings.TryGetValue(type, out i);
                    return i;
                }
            }
            /// <summary>
            /// Capacity is the building's current shelf effect.
            /// </summary>
            public int maxWares {
                get {
                    return shelfEffect;
                }
            }

            public string GetName() {
                return Models.i18n.Get("building." + type + ".name");
            }

            public Sprite GetProductionIcon() {
                return GetCon().primaryEffectGoldIcon;
            }

            public string GetEffectText(string valueString) {
                return Models.i18n.Get("building." + type + ".effect", "value", valueString);
            }

            public string GetDescription() {
                return Models.i18n.Get("building." + type + ".info");
            }

            /// <summary>
            /// The running upgrade job for this building type, or null when none is queued.
            /// </summary>
            public NextEntry GetNext() {
                return Models.town.GetNextBuilding(type);
            }

            public Constants.Building GetCon() {
                return Models.con.buildings[type];
            }
        }

        [Serializable]
        public sealed class NextEntry {
            public int nextID;
            public types.NextEntry.Clazz clazz;
            public string type;
            public int num;
            public int total;
            public DateTime dtStart;
            public DateTime dtEnd;

            public int completed;

            /// <summary>
            /// Entries count as equal when their nextID matches, whatever their other fields hold.
            /// </summary>
            public bool Equals(NextEntry e) {
                return e != null && e.nextID == nextID;
            }

            /// <summary>
            /// The seconds left until dtEnd by server time are priced by
            /// BuyAndStart.GetCoinsForTime; an entry past its end passes a negative count.
            /// </summary>
            public int GetCompletionCoins() {
                var numSeconds = (this.dtEnd - App.ServerNow).TotalSeconds;
                return BuyAndStart.GetCoinsForTime(numSeconds);
            }

            /// <summary>
            /// Units still to come, e.g. num 10 with completed 4 leaves 6.
            /// </summary>
            public int GetNumLeft() {
                return this.num - this.completed;
            }

            /// <summary>
            /// Runs after the entry is deserialized and hands unit-battle entries to
            /// NextModelManager.UpdateCompleted before any caller reads them; entries of other
            /// classes keep completed as loaded.
            /// </summary>
            [OnDeserialized]
            void OnDeserialized(StreamingContext ctx) {
                if (clazz == types.NextEntry.Clazz.unitBattle) {
                    NextModelManager.UpdateCompleted(this);
                }
            }
        }

        public override Models.Types type { get { return Models.Types.town; } }

        /// <summary>
        /// Battle units as callers should see them while a unit-battle job runs; with no such job
        /// the stored dictionary itself is returned, not a copy.
        /// </summary>
        public Dictionary<string, int> GetBattleUnits() {
            var next = GetNext(types.NextEntry.Clazz.unitBattle);
            if (next == null) return battleUnits;

            // Copy, so the adjustment below leaves battleUnits untouched.
            var units = new Dictionary<string, int>(battleUnits);
            // Removes the units of the job that are not finished yet: 50 stored, total 10 and
            // completed 4 give 50 + 4 - 10 = 44. next.type must already be a key, since += reads
            // it first.
            units[next.type] += next.completed - next.total;
            return units;
        }

        public Dictionary<string, int> GetDefenseUnits() {
            return defenseUnits;
        }

        /// <summary>
        /// Sums the non-negative energy values of all buildings, e.g. 20, 10 and -15 give 30.
        /// </summary>
        public float GetEnergyGain() {
            int sum = 0;
            foreach (var item in buildings.Values) {
                if (item.energy >= 0) sum += item.energy;
            }
            return sum;
        }

        /// <summary>
        /// Sums the magnitudes of the negative energy values, e.g. 20, 10 and -15 give 15.
        /// </summary>
        public float GetEnergyLoss() {
            int sum = 0;
            foreach (var item in buildings.Values) {
                if (item.energy < 0) sum -= item.energy;
            }
            return sum;
        }

        /// <summary>
        /// Supply ratio capped at 1: gain 30 with loss 40 gives 0.75, and gain 50 with loss 40
        /// gives 1. Callers may pass a gain they computed themselves.
        /// </summary>
        public float GetEnergyLevel(float gain) {
            float loss = GetEnergyLoss();
            return gain > loss ? 1f : gain / loss;
        }
        public float GetEnergyLevel() {
            float gain = GetEnergyGain();
            return GetEnergyLevel(gain);
        }
        /// <summary>
        /// Same ratio without the cap, so gain 50 with loss 40 gives 1.25.
        /// </summary>
        public float GetUncappedEnergy() {
            return GetEnergyGain() / GetEnergyLoss();
        }

        /// <summary>
        /// Compares the amount and the cap of the same named resource; reaching the cap exactly
        /// already counts as full.
        /// </summary>
        public bool IsStorageFull(string resource) {
            return wares[resource] >= maxWares[resource];
        }

        public static void ShowStorageFull(string resource) {
            Dialog.Ok(Models.i18n.Get("town.storage.full.title"), Models.i18n.Get("town.storage.full.text", "resourcename", Models.i18n.Get(resource)));
        }

        /// <summary>
        /// The checks run in a fixed order and the first failure is returned, so a building at max
        /// level with unmet requirements reports Requirements, not MaxLevel.
        /// </summary>
        public FailureReason MayUpgrade(Building b) {
            // check if building is linked to an outpost and the outpost is not connected to the town
            string wareType = Constants.Outpost.SHOP_TO_WARETYPE[b.type];
            // A null ware type means the building has no outpost link, and this check is skipped.
            if (wareType != null && !Models.map.IsOutpostAssigned(wareType)) {
                return FailureReason.Outpost;
            }
            // check if required building levels are not already fulfilled
            if (b.buildingRequirements.Any(e => buildings[e.Key].level < e.Value)) {
                // Every key of buildingRequirements must exist in buildings, or the lookup throws.
                return FailureReason.Requirements;
            }
            // check if building is already at maximum level
            if (b.level >= b.GetCon().maxLevel) {
                // Compares against maxLevel from the building's configuration in Models.con.
                return FailureReason.MaxLevel;
            }
            // check if the building is still upgrading
            if (b.GetNext() != null) {
                // Any queued building job for this type blocks a second upgrade.
                return FailureReason.Upgrading;
            }
            return FailureReason.None;
        }

        /// <summary>
        /// Text for the first unmet requirement in dictionary order, or null when all are met.
        /// </summary>
        public string GetRequirementText(Building b) {
            foreach (var itemReq in b.buildingRequirements) {
                if (Models.town.buildings[itemReq.Key].level < itemReq.Value) {
                    return Models.i18n.Get("building.requires", "building", Models.i18n.Get("building." + itemReq.Key + ".name"), "level", itemReq.Value);
                }
            }
            return null;
        }

        /// <summary>
        /// True when the current wares cover the upgrade costs by Ware's &lt;= operator and no
        /// extra job coins are due.
        /// </summary>
        public bool IsCoinlessUpgrade(Building b) {
            return b.upgradeCosts <= Models.town.wares && GetJobCoins() == 0;
        }

        /**
         * Decide check for building upgrade duration extra payment
         */
        public int GetJobCoins() {
            // One parallel building job is allowed, two with the jobExtra premium item.
            var maxJobs = 1 + (Models.user.premiumItems.ContainsKey("jobExtra") ? 1 : 0);
            // With one building job running and no premium, 1 >= 1 charges nextJobCoins; with
            // jobExtra the charge starts once two jobs run.
            return GetNextBuildingCount() >= maxJobs ? Models.con.game.nextJobCoins : 0;
        }

        /// <summary>
        /// First queued building job of the given type, or null.
        /// </summary>
        private NextEntry GetNextBuilding(string type) {
            return next.Values.FirstOrDefault(n => n.clazz == types.NextEntry.Clazz.building && n.type == type);
        }

        /// <summary>
        /// First entry of the given class in next, or null; the order of next.Values decides which
        /// one when several match.
        /// </summary>
        public NextEntry GetNext(types.NextEntry.Clazz nextClass) {
            return next.Values.FirstOrDefault(n => n.clazz == nextClass);
        }

        private int GetNextBuildingCount() {
            return next.Values.Count(n => n.clazz == types.NextEntry.Clazz.building);
        }

        /// <summary>
        /// Total points are the trainingGrounds primary effect rounded to an integer, e.g. 12.6
        /// gives 13.
        /// </summary>
        public int trainingPointsTotal {
            get { return Mathf.RoundToInt(Models.town.buildings["trainingGrounds"].primaryEffect); }
        }

        public bool HasTrainingPointsSpent() {
            return training.Values.Any(v => v.total > 0);
        }

        public int trainingPointsSpent {
            get { return training.Values.Sum(v => v.total); }
        }

        /// <summary>
        /// Free points, e.g. 13 total minus 6 spent leaves 7.
        /// </summary>
        public int trainingPointsFree {
            get { return trainingPointsTotal - trainingPointsSpent; }
        }
    }
}
