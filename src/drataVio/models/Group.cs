/*
 * Holds the client-side model of the player's own group: fixed limits, nested types for members,
 * applicants, war registration and a running group war, plus the viewer's rights as a bit mask. It
 * derives from ChangeEventSource<Group> and reports Models.Types.group as its type, the flag that
 * Models uses to route change notices. Group war sectors read Models.map.activeBattles and
 * App.ServerNow, so their battle checks depend on the map model and the server clock being
 * available. Every right check goes through HasUserRight, which masks userRights.
 */
using System;
using System.Collections.Generic;
using drataVio.core;
using drataVio.models.profiles;
using drataVio.models.types;
using Newtonsoft.Json;
using UnityEngine;

namespace drataVio.models
{
    public class Group : ChangeEventSource<Group>, IGroupProfileable
    {
        public const int MAX_MEMBERS = 20;
        public const int MIN_NAME_LENGTH = 3;
        public const int MAX_NAME_LENGTH = 31;
        public const int MIN_TAG_LENGTH = 2;
        public const int MAX_TAG_LENGTH = 4;

        /// <summary>
        /// Ten opaque palette entries given as 0-255 byte channels, each with alpha 255.
        /// </summary>
        public static readonly Color32[] LOGO_COLOR =
        {
            new Color32(218, 215, 213, 255),
            new Color32(52, 57, 105, 255),
            new Color32(125, 96, 75, 255),
            new Color32(137, 198, 202, 255),
            new Color32(123, 146, 197, 255),
            new Color32(255, 210, 000, 255),
            new Color32(165, 50, 50, 255),
            new Color32(87, 110, 72, 255),
            new Color32(154, 94, 51, 255),
            new Color32(76, 76, 80, 255)
        };

        public class MemberStats
        {
            public DateTime? lastOnline;
            public int numWars;
            public int numSectors;
            public int numBest, numDangerous, numActive;
            public int offensiveUnits;
            public int defensiveUnits;
        }

        public class Member : UserProfile
        {
            public bool online;
            /// <summary>
            /// Rank 1 means boss and rank 2 means vice; any other groupRank value makes both
            /// properties false.
            /// </summary>
            public bool boss
            {
                get { return groupRank == 1; }
            }

            public bool vice
            {
                get { return groupRank == 2; }
            }

            public bool applicant;
            public DateTime? dtJoin;
            public MemberStats stats;
        }

        public sealed class Applicant : UserProfile
        {
            public string message;
        }

        public class GroupWarRegistration
        {
            public IUserProfile member;
            public DateTime dt;
        }

        public class GroupWar
        {
            public const int MIN_MEMBERS = 3;

            public int warID;
            public DateTime dtStart;

            [JsonIgnore]
            public DateTime dtEnd
            {
                // Computed on every read as dtStart plus the configured maximum duration in
                // seconds, and JsonIgnore keeps it out of JSON, so only dtStart is stored or sent;
                // for example, a start of 12:00 with groupWarMaxDuration 3600 gives 13:00.
                get { return dtStart + TimeSpan.FromSeconds(Models.con.game.groupWarMaxDuration); }
            }

            public IGroupProfile opponent;

            public int points;
            public int opponentPoints;

            public class Sector
            {
                public int sectorID;
                public IProfile owner;

                public string skin;
                public int points;

                public Dictionary<string, int> units;
                public Dictionary<string, int> positions;
                public DateTime? dtBattleEnd;
                public DateTime dtConquer;

                public bool IsBattleActive()
                {
                    // All three conditions must hold: an end time is set, that end is still ahead
                    // of the server clock, and the map lists a battle for this sectorID.
                    // Map.ASector.IsBattleActive checks only the dictionary.
                    return dtBattleEnd.HasValue && dtBattleEnd.Value > App.ServerNow && Models.map.activeBattles.ContainsKey(sectorID);
                }

                public Map.ActiveBattle GetActiveBattle()
                {
                    // The dictionary indexer is reached only after IsBattleActive has confirmed
                    // the key, so a sector without a live battle yields null instead of a
                    // KeyNotFoundException.
                    return IsBattleActive() ? Models.map.activeBattles[sectorID] : null;
                }
            }

            public Sector[] sectors;
        }

        public int level;
        public Applicant[] applicants;
        public int numUnreadApplications;
        public GroupWarRegistration groupWarRegistration;
        public GroupWar groupWar;
        
        /// <summary>
        /// Each right is its own bit, so several can be held at once in userRights; for example,
        /// WRITE_MAIL | EDIT_GROUP is 5.
        /// </summary>
        [Flags]
        public enum Rights
        {
            NONE = 0,
            WRITE_MAIL = 1 << 0,
            QUEUE_WAR = 1 << 1,
            EDIT_GROUP = 1 << 2,
            EDIT_MEMBER = 1 << 3,
            DELETE_GROUP = 1 << 4
        }

        public Rights userRights;

        public Group()
        {
        }

        public override Models.Types type
        {
            get { return Models.Types.group; }
        }

        public string name { get; set; }
        public string image { get; set; }

        public void Accept(IProfileView view)
        {
            view.Visit(this);
        }

        public int groupID { get; set; }
        public string tag { get; set; }
        public string bossName { get; set; }
        public int numMembers { get; set; }
        public int rankPoints { get; set; }
        public Dictionary<int, Member> members { get; set; }
        public string profileText { get; set; }
        public string motd { get; set; }
        public bool applying { get; set; }
        public bool searching { get; set; }
        public Achievement[] achievements { get; set; }
        public int groupWarsTotal { get; set; }
        public int groupWarsWon { get; set; }

        public bool HasUserRight(Rights right)
        {
            // True only if every bit of the argument is set, so a combined argument needs all of
            // its rights and NONE always passes; with userRights 5 and QUEUE_WAR (2), 5 & 2 is 0,
            // so the result is false.
            return (userRights & right) == right;
        }

        public bool IsGroupReadyForGroupWar()
        {
            // Compares against the literal 3, the same number as GroupWar.MIN_MEMBERS.
            return numMembers >= 3;
        }

        /// <summary>
        /// Registering and unregistering are both gated by the single QUEUE_WAR bit.
        /// </summary>
        public bool CanMyUserRegisterForGroupWar()
        {
            return HasUserRight(Rights.QUEUE_WAR);
        }

        public bool CanMyUserUnregisterFromGroupWar()
        {
            return HasUserRight(Rights.QUEUE_WAR);
        }
    }
}
