/*
 * Holds the game's static configuration: building, unit, achievement, quest, reward, shop, avatar,
 * decoration and payment tables, plus sector-ID ranges. TryReadFromFile loads a cached copy from a
 * file whose name is keyed by app version, or falls back to an empty instance, and SaveToFile
 * writes it back. After deserialization, OnDeserialized builds the ordered battle and defense unit
 * arrays from the units table. InitializeResources must then run once ResourceHolder's sprite
 * tables are filled, to attach icons and images to the loaded entries. Many nested helpers read
 * live state through Models (user, town, i18n) rather than from these tables.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using UnityEngine;
using drataVio.core;
using drataVio.models.types;
using scene;

namespace drataVio.models
{
	/// <summary>
	/// Root of the constants model. The public fields are filled from serialized data, and the
	/// [JsonIgnore] members are filled at runtime by OnDeserialized and InitializeResources.
	/// </summary>
	public sealed class Constants : ChangeEventSource<Constants>
	{
        public Game game;
        public Dictionary<string, Building> buildings;
        public Dictionary<string, Unit> units;
        public Dictionary<int, Achievement> achievements;
        public Dictionary<int, Quest> quests;
        /// <summary>
        /// Daily rewards are kept in array order rather than by key, so each entry's index is its
        /// position in the reward sequence.
        /// </summary>
        public DailyReward[] dailyRewards;
        public int[] ranks;
        public Dictionary<string, SkinItem> skinItems;
        public Dictionary<string, BoosterItem> boosterItems;
        public Dictionary<string, PremiumItem> premiumItems;
        public Dictionary<string, DurationItem> durationItems;
        public UnitPosition[] battlePositions;
        public UnitPosition[] defensePositions;
        public Dictionary<string, TradeWare> tradeWares;
        public Dictionary<int, Outpost> outposts;
        public Dictionary<int, AvatarItem> avatarItems;
        public Dictionary<int, TownDecoration> townDecorations;
        public Dictionary<int, Dictionary<string, int>> townMapLoot;
        public int[] challengeRanks;
        public int[][] challengeUnits;
        public int[] challengeRankPoints;
        public Dictionary<string, int>[] challengeAwards;
        public PaymentItem[] paymentItems;
        /// <summary>
        /// These defaults of 5 and 30 seconds remain whenever the loaded data does not overwrite
        /// them, for example on the empty instance TryReadFromFile returns when no file is found.
        /// </summary>
        public int requestSlowSeconds = 5;
        public int requestTimeoutSeconds = 30;

        public override Models.Types type { get { return Models.Types.con; } }

        /// <summary>
        /// The app version is part of the file name, so a file written by another version is not
        /// picked up by Load. ALL_SERIALIZATION_FILES is the wildcard pattern that matches every
        /// version's file.
        /// </summary>
        private static readonly string SERIALIZATION_FILE = "constants-" + App.APP_VERSION + ".data";
        private static readonly string ALL_SERIALIZATION_FILES = "constants*.data";

        /// <summary>
        /// Never returns null. When Load yields null, a new Constants is returned whose
        /// dictionaries and arrays are null and whose battleUnits and defenseUnits were never
        /// built.
        /// </summary>
        public static Constants TryReadFromFile()
        {
            Constants con = new FileSerializer<Constants>().Load(SERIALIZATION_FILE);
            return con == null ? new Constants() : con;
        }

        public void SaveToFile()
        {
            // Passes both the versioned name and the wildcard pattern, so the serializer can work
            // with the whole set of constants files and not only the current one.
            new FileSerializer<Constants>().SaveOne(SERIALIZATION_FILE, ALL_SERIALIZATION_FILES, this);
        }

        [Serializable]
        public sealed class Game
        {
            public int gameID;
            public int sectorChangeCoins;
			public int duelChangeCoins;
            public int nextJobCoins;

            public int hofGroupsCoinsFirst;
            public int hofGroupsCoinsSecond;
            public int hofGroupsCoinsThird;
            public int hofGroupsCoinsTopTen;

            public int hofUsersCoinsFirst;
            public int hofUsersCoinsSecond;
            public int hofUsersCoinsThird;
            public int hofUsersCoinsTopTen;

            public int happeningCoinsFirst;
            public int happeningCoinsSecond;
            public int happeningCoinsThird;
            public int happeningCoinsTopTen;
            
			public int groupWarMaxDuration;
			public int groupWarMaxPoints;
			public int groupWarTickSeconds;
			public int revengeSeconds;
			public int resetAllTrainingCoins;
			public int resetUnitTrainingCoins;
			public int maxSkillPower;
			public int maxSkillHealth;
			public int maxSkillMedEvac;

			public double transportSpeedFactor;
			public double salesBoostFactor;

			public string androidAppStore;
			public string iosAppStore;
			public string wpAppStore;

			public int videoRewardConstructionTime;
			public int videoRewardCoins;

			/// <summary>
			/// Holds named URLs. Read it through TryGetUrl so that a missing key is logged instead
			/// of thrown.
			/// </summary>
			public Dictionary<string, string> urls; //  generic place to put urls in the constants file

            /// <summary>
            /// When the key is absent, it logs an error and returns string.Empty, so callers must
            /// be ready for an empty URL rather than an exception.
            /// </summary>
            public string TryGetUrl(string key)
            {
                string value;
                if (urls.TryGetValue(key, out value) == false)
                {
                    Debug.LogError("couldn't find key '" + key + "'");
                    return string.Empty;
                }  return value;
            }
        }
        [Serializable]
        public sealed class Building
        {
            /// <summary>
            /// For production and storage buildings, InitializeResources chooses icons by resource.
            /// For every other class it looks them up by this type.
            /// </summary>
            public string type;
            public string clazz = string.Empty;
            public string resource = string.Empty;
            public int maxLevel;
            [JsonIgnore]
            public Sprite primaryEffectGoldIcon { get; internal set; }
            [JsonIgnore]
            public Sprite primaryEffectWhiteIcon { get; internal set; }
            [JsonIgnore]
            public Sprite secondaryEffectGoldIcon { get; internal set; }
            [JsonIgnore]
            public Sprite secondaryEffectWhiteIcon { get; internal set; }
        }
        [Serializable]
        public sealed class Unit
        {
            public string type;
            public string clazz;
            public int mainLevel;
            public int duration;
            public int health;
            public Ware costs;
            public Dictionary<string, int> power;
            [JsonIgnore]
            public Sprite typeIcon { get; internal set; }
            [JsonIgnore]
            public Sprite image { get; internal set; }

            /// <summary>
            /// Unlocked once the player's "main" town building has reached mainLevel. For example,
            /// mainLevel 3 is unlocked at main level 3 or higher.
            /// </summary>
            public bool IsUnlocked() { return Models.town.buildings["main"].level >= mainLevel; }
            public string GetTitle() { return Models.i18n.Get("units_" + type + "_name"); }
            /// <summary>
            /// Only when the user owns the "timeUnits" premium item is the base duration scaled by
            /// (1 + effect/100), using that item's "time.units" effect. For example, duration 600
            /// with effect 10 gives 600 * 1.1 = 660. Otherwise the result is the plain duration.
            /// </summary>
            public double GetDuration() { return Models.user.premiumItems.ContainsKey("timeUnits") ? (double)duration * (1 + (0.01 * Models.con.premiumItems["timeUnits"].effects["time.units"])) : (double)duration; }
            /// <summary>
            /// Returns the unit's index in the battle list, or else in the defense list. Paired
            /// units such as "trooper" and "trooper2" therefore both give 0, and a type found in
            /// neither list gives -1.
            /// </summary>
            public int GetTypeValue()
            {
                return _battleUnits.Contains(type) ? Array.IndexOf(_battleUnits, type) : Array.IndexOf(_defenseUnits, type);
            }
        }
        [Serializable]
        public sealed class Achievement
        {
            public int acvID;
            public string clazz;
            public string category;
            public string type;
            public string subtype;
            public int[] stages;
            public int[] scores;
            public int[] coinRewards;
            [JsonIgnore]
            public int maxStage { get { return stages.Length; } }

            public string GetTitle(int stage)
            {
                string title = Models.i18n.Get("acv_" + acvID + "_title");
                // The stage number is appended only for multi-stage achievements and only for
                // stage 1 or higher. With two stages, stage 2 gives "Title (2)", while a
                // single-stage achievement never gets a suffix.
                if (stage >= 1 && maxStage >= 2) title += " (" + stage + ")";
                return title;
            }
            public string GetDescription(int stage)
            {
                string key = "acv_" + acvID + "_text";
                // Stage is one-based here but GetRequired takes a zero-based index, so stage 1
                // describes stages[0].
                int required = GetRequired(stage - 1);
                string num = required.ToString("N0");
                // First tries a text key specific to this threshold, such as "acv_7_text_50" for a
                // requirement of 50. It falls back to the generic "acv_7_text" key when TryGet
                // yields null. Both receive the number formatted with group separators.
                return Models.i18n.TryGet(key + "_" + required, "stageNum", num) ?? Models.i18n.Get(key, "stageNum", num);
            }
            /// <summary>
            /// Stage is one-based. Stage 0 or lower pays nothing, and any stage past the last is
            /// clamped to the final reward. With three rewards, stage 1 maps to coinRewards[0] and
            /// stage 5 maps to coinRewards[2].
            /// </summary>
            public int GetReward(int stage)
            {
                if (stage <= 0) return 0;
                else if (stage >= maxStage) return coinRewards[maxStage - 1];
                else return coinRewards[stage - 1];
            }
            /// <summary>
            /// Uses the same one-based clamping as GetReward, but reads from the scores array.
            /// </summary>
            public int GetScore(int stage)
            {
                if (stage <= 0) return 0;
                else if (stage >= maxStage) return scores[maxStage - 1];
                else return scores[stage - 1];
            }
            /// <summary>
            /// Unlike GetReward, the index is zero-based. With stages [10, 50, 100], index 0 or
            /// below gives 10, index 1 gives 50, and index 2 or above gives 100.
            /// </summary>
            public int GetRequired(int stage)
            {
                if (stage <= 0) return stages[0];
                else if (stage >= maxStage) return stages[maxStage - 1];
                else return stages[stage];
            }
            /// <summary>
            /// Uses the singular points label only when the score is exactly 1. Zero and every
            /// other value use the plural label.
            /// </summary>
            public string GetScoreText(int stage) { int score = GetScore(stage); return score.ToString("N0") + " " + (score == 1 ? Models.i18n.Get("acv.points.sg") : Models.i18n.Get("acv.points.pl")); }
            public Sprite GetIcon() { return ResourceHolder.achievementsNamed[acvID]; }
        }
        [Serializable]
        public sealed class Quest
        {
            public int questID;
            public int iconID;
            public bool isDaily;
            public int trackSort;
            public QuestReward reward;

            public string GetTitle() { return Models.i18n.Get("quest." + questID); }
            public Sprite GetIcon() { return ResourceHolder.questsNamed[iconID]; }

            public sealed class QuestReward
            {
                public string clazz;
                public string type;
                public int amount;
            }
        }
        [Serializable]
        public sealed class DailyReward
        {
            public string clazz;
            public string type;
            public int amount;
            [JsonIgnore]
            public string caption
            {
                // Builds the display caption from clazz and type. "building" rewards get " + 1"
                // appended. An unknown clazz logs a warning and returns an empty string, so the
                // caption is blank rather than throwing.
                get
                {
                    switch (clazz)
                    {
                        case "other":
                            return Models.i18n.Get(type);
                        case "resource":
                            String rs = Models.i18n.Get(type);
                            return rs;
                        case "units":
                            return Models.i18n.Get(type);
                        case "production":
                            return Models.i18n.Get("quests.reward.production");
                        case "booster":
                            return Models.i18n.Get("booster_" + type + "_title");
                        case "building":
                            return Models.i18n.Get("building." + type + ".name") + " + 1";
                        case "durationItem":
                            return Models.i18n.Get("shop_items_duration_title_" + type);
                        case "decoration":
                            return Models.i18n.Get("buildDecorations") + ": " + Models.i18n.Get("townDecoration_" + type + "_name");
                        case "constructionTime":
                            return Models.i18n.Get("constructionTime");
                        case "avatarItemChoice":
                            return Models.i18n.Get("avatarItemChoice");
						default:
                            Debug.LogWarning("GetDescriptionItemAdded(" + clazz + ", " + type + ") not supported");
                            return string.Empty;
                    }
                }
            }
            [JsonIgnore]
            public string amountFormatted
            {
                // Formats amount according to clazz. Item-like rewards become "N0 x", for example
                // 1500 gives "1,500 x" under an English culture. Construction time is shown as a
                // duration, resources as a shortened number, and decorations show no amount. Any
                // other clazz logs a warning and falls back to plain grouped digits.
                get
                {
                    switch (clazz)
                    {
                        case "booster":
                        case "production":
                        case "durationItem":
                        case "bikeItemChoice":
                        case "avatarItemChoice":
                            return amount.ToString("N0") + " x";
                        case "constructionTime":
                            return Utilities.FormatTime(amount);
                        case "resource":
                            return Utilities.ShortNum(amount, false);
                        case "units":
                            return amount.ToString("N0");
                        case "decoration":
                            return string.Empty;
                        case "building":
                        case "other":
                        case "virtual":
                            return "+ " + amount.ToString("N0");
						default:
                            Debug.LogWarning("reward clazz = " + clazz + ", type = " + type + " using fallback format");
                            return amount.ToString("N0");
                    }
                }
            }
            [JsonIgnore]
            public Sprite sprite { get { return prefabs.ui.overlay.animated.Content.GetRewardSprite(clazz, type); } }
        }

        public sealed class SkinItem
        {
            public string type;
            public int coin;
            public Dictionary<string, double> effects;
            public int sort;
            [JsonIgnore]
            public Dictionary<string, Sprite> effectIcons { get; internal set; }
            [JsonIgnore]
            public Sprite image { get; internal set; }
            [JsonIgnore]
            public Sprite icon { get; internal set; }
        }
        public sealed class BoosterItem
        {
            public string type;
            public int charges;
            public int coin;
            public Dictionary<string, double> effects;
            [JsonIgnore]
            public string title { get { return Models.i18n.Get("booster_" + type + "_title"); } }
            [JsonIgnore]
            public string description { get { return Models.i18n.Get("booster_" + type + "_description"); } }
            [JsonIgnore]
            public Sprite icon { get; internal set; }
        }
        public sealed class PremiumItem
        {
            public string type;
            public int coin;
            public Dictionary<string, double> effects;
            public int sort;
            [JsonIgnore]
            public Sprite icon { get; internal set; }
        }
        public sealed class DurationItem
        {
            public string type;
            public int duration;
            public int coin; // amount of coins
            public int sort;
            [JsonIgnore]
            public Sprite icon { get; internal set; }
        }

        public sealed class UnitPosition
        {
            public int position;
            public double effectValue;
        }
        public sealed class TradeWare
        {
            public int risk;
            public int revenue;
            public double average;
        }
        public class Outpost
        {
            public int outpostID;
            public string name;
            public int duration;
            public int speed;
            public string ware;
            public static readonly Dictionary<string, int> WARETYPE_TO_OUTPOST_ID = new Dictionary<string, int>
            {
                { "silver", 20 },
                { "cloth", 14 },
                { "amber", 1 },
                { "iron", 6 }
            };
            /// <summary>
            /// StringDictionary stores its keys in lower case, so lookups in these maps ignore
            /// case. Each map turns a ware type into the matching production, depot, transport or
            /// shop key.
            /// </summary>
            public static readonly System.Collections.Specialized.StringDictionary WARETYPE_TO_PRODUCTION = new System.Collections.Specialized.StringDictionary { { "silver", "silverProduction" }, { "cloth", "clothProduction" }, { "amber", "amberProduction" }, { "iron", "ironProduction" } };
            public static readonly System.Collections.Specialized.StringDictionary WARETYPE_TO_DEPOT = new System.Collections.Specialized.StringDictionary { { "silver", "silverDepot" }, { "cloth", "clothDepot" }, { "amber", "amberDepot" }, { "iron", "ironDepot" } };
            public static readonly System.Collections.Specialized.StringDictionary WARETYPE_TO_TRANSPORT = new System.Collections.Specialized.StringDictionary { { "silver", "silverTransport" }, { "cloth", "clothTransport" }, { "amber", "amberTransport" }, { "iron", "ironTransport" } };
            public static readonly System.Collections.Specialized.StringDictionary WARETYPE_TO_SHOP = new System.Collections.Specialized.StringDictionary { { "silver", "silver" }, { "cloth", "cloth" }, { "amber", "amber" }, { "iron", "iron" } };
            public static readonly System.Collections.Specialized.StringDictionary SHOP_TO_WARETYPE = new System.Collections.Specialized.StringDictionary { { "silver", "silver" }, { "cloth", "cloth" }, { "amber", "amber" }, { "iron", "iron" } };
        }
		public class AvatarItem
		{
			public int id;
			/// <summary>
			/// A fixed alias for the male value of the avatar Sex enum, so it does not depend on
			/// any item's data.
			/// </summary>
			public const types.AvatarItem.Sex MALE = types.AvatarItem.Sex.male;
			public types.AvatarItem.Sex sex;
			public types.Slot slot;
			public int slotID;
			public string name;
			public int price;
			public DateTime? dtStart;
			public DateTime? dtEnd;

            /// <summary>
            /// Two items count as equal when their ids match. A null argument gives false.
            /// </summary>
            public bool Equals(AvatarItem item) { return item != null && this.id == item.id; }
            public override string ToString() { return sex + "." + slot + "." + slotID; }
			/// <summary>
			/// An item the user already owns always counts. Otherwise a price of -1 excludes it, as
			/// does a server time before dtStart or after dtEnd, and either end of the window may
			/// be missing.
			/// </summary>
			public bool IsBuyableOrBought()
			{
				if(Models.user.avatarItems.ContainsKey(this.id)) return true;
				if(this.price == -1) return false;
				if(this.dtStart.HasValue && App.ServerNow < this.dtStart.Value) return false;
				if(this.dtEnd.HasValue && App.ServerNow > this.dtEnd.Value) return false;
				return true;
			}

			/// <summary>
			/// Stricter than IsBuyableOrBought. Owned items and those priced -1 are excluded, and
			/// so is any item that has a start or end date at all, so only permanent, unowned,
			/// priced items qualify.
			/// </summary>
			public bool CanBeAwarded()
			{
				if(Models.user.avatarItems.ContainsKey(this.id)) return false;
				if(this.price == -1) return false;
				if(this.dtStart.HasValue) return false;
				if(this.dtEnd.HasValue) return false;
				return true;
			}

			public int GetUserPrice()
			{
				// Owned items cost the user nothing. Otherwise the listed price is returned
				// unchanged, including -1.
				if(Models.user.avatarItems.ContainsKey(this.id)) return 0;
				return this.price;
			}
		}
		public class TownDecoration
		{
            public int id;
            public int position;
            public string currency;
            public int price;
            public string GetName() { return Models.i18n.Get("townDecoration_" + id + "_name"); }
		}
		public class PaymentItem
		{
			public string productID;
            public Dictionary<string, string> prices;
            public string GetPriceByCurrency(string currency)
            {
                string value;
                // Returns the price for the requested currency and falls back to the "USD" entry.
                // If neither key exists, the dictionary indexer throws KeyNotFoundException.
                return prices.TryGetValue(currency, out value) ? value : prices["USD"];
            }
		}

        /// <summary>
        /// Maps sector IDs to kinds of battle. Town and group-war ranges include both ends, and
        /// challenge sectors are every ID from 1000 upward.
        /// </summary>
        public static class Sector
        {
            public const int TOWN_SECTOR_START_ID = 0;
            public const int TOWN_SECTOR_END_ID = 9;
            public const int GROUPWAR_SECTOR_START_ID = 200;
            public const int GROUPWAR_SECTOR_END_ID = 209;
            public const int HALLOWEEN_BOSS_SECTOR_ID = 300;
            public const int XMAS_BOSS_SECTOR_ID = 301;
            public const int EASTER_BOSS_SECTOR_ID = 302;
            public const int DUEL_SECTOR_ID = 500;
            public const int REVENGE_SECTOR_ID = 501;
            public const int TRANSPORT_SECTOR_START_ID = 600;
            public const int TRANSPORT_SECTOR_END_ID = 699;
            public const int OUTPOST_SECTOR_START_ID = 700;
            public const int OUTPOST_SECTOR_END_ID = 799;
            public const int CHALLENGE_SECTOR_START_ID = 1000;
            public static bool IsChallenge(int sectorID) { return sectorID >= CHALLENGE_SECTOR_START_ID; }
            public static bool IsGroupWar(int sectorID) { return sectorID >= GROUPWAR_SECTOR_START_ID && sectorID <= GROUPWAR_SECTOR_END_ID; }
            public static bool IsRevenge(int sectorID) { return sectorID == REVENGE_SECTOR_ID; }
            public static bool IsDuel(int sectorID) { return sectorID == DUEL_SECTOR_ID; }
            public static bool IsTown(int sectorID) { return sectorID >= TOWN_SECTOR_START_ID && sectorID <= TOWN_SECTOR_END_ID; }
            /// <summary>
            /// Both bounds are exclusive, so 600 and 699 themselves return false and only 601
            /// through 698 count. IsOutpost has the same shape, giving 701 through 798.
            /// </summary>
            public static bool IsTransport(int sectorID) { return sectorID > TRANSPORT_SECTOR_START_ID && sectorID < TRANSPORT_SECTOR_END_ID; }
            public static bool IsOutpost(int sectorID) { return sectorID > OUTPOST_SECTOR_START_ID && sectorID < OUTPOST_SECTOR_END_ID; }
            public static bool IsHalloweenBoss(int sectorID) { return sectorID == HALLOWEEN_BOSS_SECTOR_ID; }
            public static bool IsXmasBoss(int sectorID) { return sectorID == XMAS_BOSS_SECTOR_ID; }
            public static bool IsEasterBoss(int sectorID) { return sectorID == EASTER_BOSS_SECTOR_ID; }
        }

		#region Non Serialized

		/// <summary>
		/// Paired by position with _defenseUnits: index i in one array matches index i in the
		/// other. GetTypeValue and the ordering of battleUnits and defenseUnits depend on this
		/// pairing.
		/// </summary>
		private static readonly string[] _battleUnits = new string[] { "trooper", "engineer", "support", "assault", "recon", "specops" };
		private static readonly string[] _defenseUnits = new string[] { "trooper2", "gunner", "support2", "assault2", "sniper", "response" };
		/// <summary>
		/// Must stay the exact inverse of _defenseUnit2battleUnit and agree with the positional
		/// pairing of the two arrays above.
		/// </summary>
		private static readonly Dictionary<string, string> _battleUnit2defenseUnit = new Dictionary<string, string>()
		{
			{ "trooper", "trooper2" }, { "engineer", "gunner" }, { "support", "support2" }, { "assault", "assault2" }, { "recon", "sniper" }, { "specops", "response" },
		};
		private static readonly Dictionary<string, string> _defenseUnit2battleUnit = new Dictionary<string, string>()
		{
			{ "trooper2", "trooper" }, { "gunner", "engineer" }, { "support2", "support" }, { "assault2", "assault" }, { "sniper", "recon" }, { "response", "specops" },
		};

		[JsonIgnore]
		public Dictionary<string, string> battleUnit2defenseUnit { get { return _battleUnit2defenseUnit; } }
		[JsonIgnore]
		public Dictionary<string, string> defenseUnit2battleUnit { get { return _defenseUnit2battleUnit; } }
		[JsonIgnore]
		public Unit[] battleUnits { get; internal set; }
		[JsonIgnore]
		public Unit[] defenseUnits { get; internal set; }
		[JsonIgnore]
		public Sprite[] groupMemberStatusIcons { get; internal set; }
		[JsonIgnore]
		public Dictionary<int, Sprite> rankIcons { get; internal set; }
		[JsonIgnore]
		public Dictionary<string, Sprite> effectIcons { get; internal set; }

		/// <summary>
		/// Runs after a serializer that honours this callback has filled the fields, so units must
		/// already be loaded. Join keeps the order of the static type lists, making battleUnits[i]
		/// the unit named _battleUnits[i]. A type with no entry in units is dropped, and the array
		/// then has fewer entries.
		/// </summary>
		[OnDeserialized]
        private void OnDeserialized(StreamingContext ctx)
		{
            battleUnits = _battleUnits.Join(units.Values, type => type, u => u.type, (type, u) => u).ToArray();
            defenseUnits = _defenseUnits.Join(units.Values, type => type, u => u.type, (type, u) => u).ToArray();
		}
		/// <summary>
		/// The rank must be present in rankIcons, which InitializeResources fills. Otherwise the
		/// indexer throws KeyNotFoundException.
		/// </summary>
		public Sprite GetRankSprite(int rank) { return rankIcons[rank]; }
		/// <summary>
		/// Call only after deserialization and after ResourceHolder's named sprite tables are
		/// loaded. Every lookup here uses a dictionary indexer, so one missing sprite or table
		/// entry throws KeyNotFoundException and stops the rest of the setup.
		/// </summary>
		public void InitializeResources()
		{
            // Each icon key must be a battle unit type. The same sprite is also given to its
            // paired defense unit, for example "recon" and "sniper".
            foreach (KeyValuePair<string, Sprite> kv in ResourceHolder.unitIconsNamed) { this.units[kv.Key].typeIcon = kv.Value; this.units[_battleUnit2defenseUnit[kv.Key]].typeIcon = kv.Value; }

            foreach (Building building in this.buildings.Values)
            {
                // A production building shows its resource as the primary icon and the matching
                // depot as the secondary one. For example, resource "iron" uses the "iron"
                // resource sprites and the "ironDepot" building sprites.
                if (building.clazz == "production")
                {
                    building.primaryEffectGoldIcon = ResourceHolder.resourcesGoldNamed[building.resource];
                    building.primaryEffectWhiteIcon = ResourceHolder.resourcesWhiteNamed[building.resource];
                    building.secondaryEffectGoldIcon = ResourceHolder.buildingGoldNamed[building.resource + "Depot"];
                    building.secondaryEffectWhiteIcon = ResourceHolder.buildingWhiteNamed[building.resource + "Depot"];
                }
                else if (building.clazz == "storage")
                {
                    building.primaryEffectGoldIcon = ResourceHolder.buildingGoldNamed[building.resource + "Depot"];
                    building.primaryEffectWhiteIcon = ResourceHolder.buildingWhiteNamed[building.resource + "Depot"];
                }
                else
                {
                    building.primaryEffectGoldIcon = ResourceHolder.buildingGoldNamed[building.type];
                    building.primaryEffectWhiteIcon = ResourceHolder.buildingWhiteNamed[building.type];
                }
            }
			// Copies the rank sprites into a new dictionary sized to the source count, so
			// GetRankSprite does not read ResourceHolder directly.
			this.rankIcons = new Dictionary<int, Sprite>(ResourceHolder.ranksNamed.Count);
			foreach(var kv in ResourceHolder.ranksNamed) this.rankIcons.Add(kv.Key, kv.Value);
			// Sets only the keyed unit's typeIcon, without the defense pairing applied above.
			foreach(var kv in ResourceHolder.unitIconsNamed) this.units[kv.Key].typeIcon = kv.Value;
			foreach(var kv in ResourceHolder.boosterIconsNamed) this.boosterItems[kv.Key].icon = kv.Value;
			// The order is fixed: index 0 is online, 1 is offline and 2 is applicant.
			this.groupMemberStatusIcons = new[] { ResourceHolder.groupMemberStatusNamed["online"], ResourceHolder.groupMemberStatusNamed["offline"], ResourceHolder.groupMemberStatusNamed["applicant"] };
			foreach(var kv in this.premiumItems.Values) kv.icon = ResourceHolder.premiumIconsNamed[kv.type];
            foreach (var kv in this.durationItems.Values) kv.icon = ResourceHolder.durationIconsNamed[kv.type];
            // Skin items need both a full image and a small icon, each looked up by the item's
            // type.
            foreach (var kv in this.skinItems.Values) { kv.image = ResourceHolder.skinImagesNamed[kv.type]; kv.icon = ResourceHolder.skinIconsNamed[kv.type]; }
        }

		#endregion
	}
}
