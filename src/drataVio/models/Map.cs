/*
 * Client model of the world map. It holds regular, transport, outpost and boss sectors, live
 * battles keyed by sector ID, and transports keyed by ware type. The nested sector and transport
 * classes reach the map through the static Models.map accessor, not through their enclosing
 * instance, so their answers come from whichever map is current. Police incident flags live in
 * DataStore under keys built from incident type and ware type. Outposts, transport sectors and
 * transports are linked through outpost IDs, which are derived from fixed sector ID offsets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using drataVio.core;
using drataVio.models;
using drataVio.models.profiles;
using drataVio.models.types;
using Newtonsoft.Json;
using UnityEngine;

namespace drataVio.models
{
    public sealed class Map : ChangeEventSource<Map>
    {
        private const float LOOT_FACTOR = 0.5f;
        private const int SWITCH_MIN_UNITS = 15;
        public const int ITERATIONS_PER_MAP = 20;

        public Map()
        {
        }

        public override Models.Types type
        {
            get { return Models.Types.map; }
        }

        public Sector[] sectors;

        /// <summary>
        /// The special sector arrays start empty, so FirstOrDefault and foreach lookups return null
        /// before data arrives. sectors and activeBattles have no initializer.
        /// </summary>
        public TransportSector[] transportSectors = new TransportSector[0];
        public OutpostSector[] outpostSectors = new OutpostSector[0];
        public BossSector[] bossSectors = new BossSector[0];
 
        public sealed class ActiveBattle
        {
            public int sectorID;
            public int battleID;
            public DateTime dtEnd;
        }

        public Dictionary<int, ActiveBattle> activeBattles;

        public sealed class Transport
        {
            public int outpostID;
            public string wareType;
            public string status;
            public DateTime? dtStart;
            public DateTime? dtEnd;
            public DateTime? dtBlocked;

            public int amount;

            public bool IsLoading()
            {
                return status == "loading";
            }

            public bool IsUnloading()
            {
                return status == "unloading";
            }

            public bool IsActive()
            {
                return status == "active";
            }

            public bool IsReturn()
            {
                return status == "return";
            }

            public bool IsMoving()
            {
                // Blocking overrides status: a blocked transport with status "active" or "return"
                // is not moving.
                return !IsBlocked() && (status == "active" || status == "return");
            }

            public bool IsBlocked()
            {
                // Any value in dtBlocked counts as blocked; the timestamp itself is not compared
                // with the clock here.
                return dtBlocked != null;
            }

            public bool IsOutpostBeingRobbed()
            {
                // True when the current map has an outpost sector whose derived outpost ID equals
                // this transport's outpostID.
                return Models.map.OutpostSectorOrDefault(outpostID) != null;
            }

            private string keyFor(string incidentType)
            {
                // Keys have the form "patrol.<wareType>" or "razzia.<wareType>". Transports are
                // keyed by ware type, so the flag is per ware type. Any other incident type throws
                // in Set, Has and Clear alike.
                if (incidentType == "patrol") return "patrol." + wareType; // @see PoliceEvent.ClazzPatrol
                if (incidentType == "razzia") return "razzia." + wareType; // @see PoliceEvent.ClazzRazzia
                throw new ArgumentException("incidentType = " + incidentType);
            }

            public void SetPoliceIncident(string incidentType)
            {
                // Stores 1 as a persistent flag; HasPoliceIncident treats an absent key or any
                // other value as false.
                DataStore.SetInt(keyFor(incidentType), 1);
            }

            public bool HasPoliceIncident(string incidentType)
            {
                return DataStore.GetInt(keyFor(incidentType), 0) == 1;
            }

            public void ClearPoliceIncident(string incidentType)
            {
                DataStore.DeleteKey(keyFor(incidentType));
            }
        }

        public Dictionary<string, Transport> transports = new Dictionary<string, Transport>();

        public abstract class ASector
        {
            public int sectorID;
            public Dictionary<string, int> units;
            public Dictionary<string, int> positions;

            public bool IsBattleActive()
            {
                // Only checks membership in activeBattles, with no end-time test, unlike
                // GroupWar.Sector.IsBattleActive.
                return Models.map.activeBattles.ContainsKey(sectorID);
            }

            public ActiveBattle GetActiveBattle()
            {
                ActiveBattle ab;
                return Models.map.activeBattles.TryGetValue(sectorID, out ab) ? ab : null;
            }

            public virtual Ware GetSectorLoot()
            {
                // Loot is the money cost of the first battle unit times the total unit count times
                // LOOT_FACTOR, rounded; for example, a cost of 100 and 7 units give
                // RoundToInt(350) = 350.
                Constants.Unit unit = UnitClass.BATTLE.GetFirstUnit();
                int totalAmount = units.Sum(u => u.Value);
                return new Ware(Mathf.RoundToInt(unit.costs.money*totalAmount*LOOT_FACTOR));
            }
        }

        public sealed class Sector : ASector
        {
            public bool isLiberated;

            public bool MaySwitchOpponent()
            {
                int totalAmount = units.Sum(u => u.Value);
                // Sums every unit count in the sector; 14 units give false and 15 give true
                // against SWITCH_MIN_UNITS.
                return totalAmount >= SWITCH_MIN_UNITS;
            }
        }

        public sealed class TransportSector : ASector
        {
            public int GetOutpostID()
            {
                // Transport sectors use IDs offset by 600, so sector 603 belongs to outpost 3.
                return sectorID - 600;
            }
        }

        public sealed class OutpostSector : ASector
        {
            public DateTime dtEnd;

            public int GetOutpostID()
            {
                // Outpost sectors use IDs offset by 700, so sector 703 maps to outpost 3, the same
                // outpost as transport sector 603.
                return sectorID - 700;
            }
        }

        public sealed class BossSector : ASector
        {
            public int state;
            public int moneyReward;
            public override Ware GetSectorLoot()
            {
                // Boss loot ignores units and uses the fixed moneyReward.
                return new Ware(moneyReward);
            }
        }

        public OutpostSector OutpostSectorOrDefault(int outpostID)
        {
            // A linear scan that returns the first match or null; TransportSectorOrDefault and
            // TransportOrDefault work the same way.
            return outpostSectors.FirstOrDefault(v => v.GetOutpostID() == outpostID);
        }

        public TransportSector TransportSectorOrDefault(int outpostID)
        {
            return transportSectors.FirstOrDefault(v => v.GetOutpostID() == outpostID);
        }

        public Transport TransportOrDefault(int outpostID)
        {
            return transports.Values.FirstOrDefault(v => v.outpostID == outpostID);
        }

        public bool IsOutpostAssigned(string outpostType)
        {
            return transports.ContainsKey(outpostType);
        }

        public string GetFirstUnassignedOutpostType()
        {
            // The order of WareTypes.ILLEGAL decides which type wins; the method returns null once
            // every type has a transport.
            foreach (string type in WareTypes.ILLEGAL)
            {
                if (!transports.ContainsKey(type)) return type;
            }
            return null;
        }

        public string GetFirstAssignedOutpostType()
        {
            foreach (string type in WareTypes.ILLEGAL)
            {
                if (transports.ContainsKey(type)) return type;
            }
            // If no type is assigned, it falls back to the first ILLEGAL type anyway, so callers
            // always get a type back. First() throws if ILLEGAL is empty.
            return WareTypes.ILLEGAL.First();
        }
        
        
        public string GetRegionName(int region)
        {
            // A region without a translation shows as "#map.region.<n>".
            return Models.i18n.Get("map.region." + region);
        }

        public BossSector GetHalloweenBossSector()
        {
            // The seasonal boss sectors use fixed IDs 300, 301 and 302; each getter returns null
            // if that sector is absent.
            return GetBossSector(300);
        }

        public BossSector GetXmasBossSector()
        {
            return GetBossSector(301);
        }

        public BossSector GetEasterBossSector()
        {
            return GetBossSector(302);
        }

        private BossSector GetBossSector(int sectorID)
        {
            foreach (BossSector tBossSector in bossSectors)
            {
                if (tBossSector.sectorID == sectorID)
                {
                    return tBossSector;
                }
            }
            return null;
        }

    }
}
