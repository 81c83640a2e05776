/*
 * Holds the signed-in player's own state as public fields, with nested types for seasonal events,
 * achievements, the daily reward and quests. It also exposes that player through the profile
 * interface. The profile members are computed from the shared Models.town and Models.group rather
 * than stored, and their setters throw NotSupportedException, so profile code can read them but
 * never write them. Quest helpers check objective progress and can trigger a client-side progress
 * action. The billing helpers turn active duration items into multipliers taken from the game
 * constants.
 */
using drataVio.models.profiles;
using drataVio.models.types;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using drataVio.core.actions;

namespace drataVio.models {
    public sealed class User : ChangeEventSource<User>, IUserProfileable {
        public sealed class EasterEvent {
            public const string EGGS_NAME = "easterEggs";
            public int eggs;
            public int eggsNeeded;

        }

        public sealed class XmasEvent {
            public const string STARS_NAME = "xmasStars";
            public int stars;
            public int starsNeeded;
        }

        public sealed class AdventCalendarEvent {
            public enum DoorStatus {
                LOCKED = 0,
                UNLOCKED = 1,
                OPENED = 2,
                PASSED = 3,
            }
            public bool isUnlocked;
            public Dictionary<int, DoorStatus> doors;
        }

        public sealed class HalloweenEvent {
            public const string BAT_NAME = "halloweenBat";
            public const string PUMPKIN_NAME = "halloweenPumpkin";
            public const string SPIDER_NAME = "halloweenSpider";
            public int bats;
            public int batsNeeded;
            public int pumpkins;
            public int pumpkinsNeeded;
            public int spiders;
            public int spidersNeeded;
        }

        public sealed class UserAchievement : Achievement {
            public int progress;
            public DateTime? dtDone;
        }

        public sealed class UserDailyReward {
            public int offset;
            public int index;
            public DateTime dtNext;

            /// <summary>
            /// Becomes true only once server time is strictly past dtNext; at exactly dtNext it is
            /// still false.
            /// </summary>
            public bool available {
                get { return App.ServerNow > dtNext; }
            }
        }

        public sealed class UserQuest : Quest {
            public sealed class QuestObjective {
                public class ClientObjective {
                    public string name { get; private set; }

                    public static readonly ClientObjective TEXAS = new ClientObjective { name="texas" };
                }

                public int objectiveID;
                public string clientType;
                public float progress;
                public int required;

                /// <summary>
                /// Compares float progress against an integer target, so 4.5 of 5 is still open.
                /// </summary>
                public bool completed {
                    get { return progress >= required; }
                }

                public string description {
                    // The text key is built from the objective ID, and both numbers are formatted
                    // with N0 (grouped, no decimals) and passed as named arguments for the
                    // translation.
                    get { return Models.i18n.Get("questObjective." + objectiveID,
                        "required", required.ToString("N0"), "progress", progress.ToString("N0")); }
                }

                public bool IsClientType(ClientObjective obj) {
                    return clientType == obj.name;
                }
            }

            public DateTime? dtEnd;
            public bool isNew;
            public QuestObjective[] objectives;

            public bool completed {
                // With no objectives this is true, since All on an empty sequence returns true.
                get { return objectives.All(x => x.completed); }
            }

            public float GetProgress() {
                // Share of finished objectives, not summed progress: 2 of 3 done gives about
                // 0.667, however far along the third one is.
                return (float)objectives.Count(x => x.completed) / (float)objectives.Length;
            }

            public bool HasOpenClientObjective(QuestObjective.ClientObjective obj) {
                return objectives.Any(x => !x.completed && x.IsClientType(obj));
            }

            public QuestObjective GetNextObjective() {
                // First throws InvalidOperationException when every objective is completed, so
                // check completed before calling.
                return this.objectives.First(e => !e.completed);
            }
        }




        public const int MIN_USERNAME_LENGTH = 3;
        public const int MAX_USERNAME_LENGTH = 31;
        public const int MIN_EMAIL_LENGTH = 5;
        public const int MAX_EMAIL_LENGTH = 63;

        public int rankPoints;
        public string email;
        public int coin;
        public int partnerID;
        public bool hasEmail;
        public bool hasFacebook;
        public bool needsVerification;
        public bool mustAcceptTerms;
        public int happeningWins;

        public int numUnreadMessages;
        public int numUnreadAchievements;
        public int numUnreadQuests;
        public int numUnreadBattles;
        public int numFriendsPending;
        public DateTime dtNewsRead;

        public Dictionary<int, UserAchievement> achievements;
        public UserDailyReward dailyReward;
        public Inventory inventory;
        public UserQuest[] quests;
        public int trackedQuestID;
        
        /// <summary>
        /// Item dictionaries are keyed by item name; skinItems flags drive currentSkin and
        /// durationItems keys drive the billing factors.
        /// </summary>
        public Dictionary<string, bool> premiumItems;
        public Dictionary<string, DateTime> durationItems;
        public Dictionary<string, bool> skinItems;
        public Dictionary<string, int> boosterItems;

        public Dictionary<string, bool> settings;
        public List<string> tutorial;
        public Dictionary<int, bool> avatarItems;
        public int changeOpponentToken;
        public int rewardedVideoToken;

        public EasterEvent easterEvent;
        public XmasEvent xmasEvent;
        public AdventCalendarEvent adventCalendarEvent;
        public HalloweenEvent halloweenEvent;

        public Dictionary<int, bool> townDecorationInventory;

        // Socilmedia (gamecenter)
        public bool hasPlayAccount;

        // UGC
        public bool bannedFromChat;

        // Challenge mode
        public int challengeLevel;
        public int challengeRank;
        public int challengeRankPoints;

        public string currency;

        public bool hasActivePin;

        public override Models.Types type {
            get {
                return Models.Types.user;
            }
        }

        public string name { get; set; }

        public string image { get; set; }

        public void Accept(IProfileView view) {
            view.Visit(this);
        }

        public int userID { get; set; }
        public int rank { get; set; }

        /// <summary>
        /// Returns the shared group model only while the player belongs to a group, otherwise null.
        /// </summary>
        public IGroupProfile group {
            get { return hasGroup ? Models.group : null; }
            set { throw new NotSupportedException(); }
        }

        public int groupRank {
            // Looks the player up in the group's member table by userID, and returns 0 when there
            // is no group.
            get { return hasGroup ? Models.group.members[this.userID].groupRank : 0; }
            set { throw new NotSupportedException(); }
        }

        public Achievement[] latestAchievements {
            get {
                // Keeps only finished achievements, newest first, and returns at most three of
                // them.
                return achievements.Values.Where(x => x.dtDone != null).OrderByDescending(x => x.dtDone)
                    .Take(3).Cast<Achievement>().ToArray();
            }
            set { throw new NotSupportedException(); }
        }

        public UserProfile.FriendStatus friendStatus {
            get { return UserProfile.FriendStatus.none; }
            set { throw new NotSupportedException(); }
        }

        public int iteration { get; set; }

        public int[] townDecorations {
            // Only decorations whose inventory flag is true count as owned.
            get { return townDecorationInventory.Where(e => e.Value).Select(e => e.Key).ToArray(); }
            set { throw new NotSupportedException(); }
        }

        public Dictionary<string, int> builtBuildings {
            get {
                // Buildings at level 0 are left out; ToDictionary throws if two buildings share a
                // type.
                return Models.town.buildings.Values
                    .Where(v => v.level > 0)
                    .ToDictionary(v => v.type, v => v.level);
            }
            set { throw new NotSupportedException(); }
        }

        // this is used for profile views.
        public int groupID {
            get { return Models.group.groupID; }
            set { throw new NotSupportedException(); }
        }

        public string groupImage {
            get { return Models.group.image ?? string.Empty; }
            set { throw new NotSupportedException(); }
        }

        public bool hasGroup {
            // A groupID of zero or below means no group, which gates group and groupRank.
            get { return Models.group.groupID > 0; }
        }

        public bool NewsUnread() {
            // News counts as unread only when news exists and the last read time is older than the
            // newest news.
            return Models.all.NewsAvailable() && dtNewsRead < Models.all.latestNews;
        }

        public string currentSkin {
            get {
                // Returns the first skin flagged true in dictionary enumeration order, or default
                // when none is flagged.
                foreach (KeyValuePair<string, bool> e in this.skinItems) {
                    if (e.Value) {
                        return e.Key;
                    }
                }
                return "default";
            }
        }
        
        /* Rank */

        public int rankProgress {
            get {
                int[] ranks = Models.con.ranks;
                // Ranks past the end of the threshold table count as full progress.
                if (this.rank >= ranks.Length) {
                    return 100;
                }

                // ranks is read as point thresholds, and the current rank spans from the previous
                // entry (0 for rank 0) to ranks[rank]. Example: ranks [100, 250, 500], rank 1 and
                // 180 points give old 100, span 150 and points 80, so 80 / 150 * 100 = 53.3, which
                // truncates to 53.
                double pointsForOldRank = (this.rank == 0 ? 0 : ranks[this.rank - 1]);
                double pointsForCurrentRank = ranks[this.rank] - pointsForOldRank;
                // Capping at the span keeps the result at 100 or below, even when rankPoints
                // already reach the next threshold.
                double userPoints = Math.Min(this.rankPoints - pointsForOldRank, pointsForCurrentRank);

                return (int) (userPoints / pointsForCurrentRank * 100);
            }
        }


        public int GetCompletedQuestsCount() {
            return this.quests.Count(x => x.completed);
        }
        
        public void HandleClientQuestProgress(UserQuest.QuestObjective.ClientObjective obj) {
            foreach (var quest in quests) {
                // At most one AddQuestProgress runs per call, even when several quests have an
                // open objective of this kind.
                if(quest.HasOpenClientObjective(obj)) {
                    (new AddQuestProgress(obj)).Run();
                    break;
                }
            }
        }
        
        #region clan features

        public bool CanJoinGroup() {
            // Joining and creating both depend only on the clanTent building being above level 0.
            return Models.town.buildings["clanTent"].level > 0;
        }

        public bool CanCreateGroup() {
            return Models.town.buildings["clanTent"].level > 0;
        }

        #endregion

        #region billing

        public double GetSalesBoostFactor() {
            // The factor applies whenever a salesBoost key is present; the stored DateTime is not
            // read here.
            return durationItems.ContainsKey("salesBoost") ? Models.con.game.salesBoostFactor : 1.0;
        }

        public double GetTransportSpeedFactor() {
            // Same rule for transportSpeed: key presence selects the constant factor, otherwise
            // 1.0 leaves speeds unchanged.
            return durationItems.ContainsKey("transportSpeed") ? Models.con.game.transportSpeedFactor : 1.0; 
        }

        public types.AvatarItem.Sex GetCurrentSex() {
            return types.AvatarItem.Sex.male;
        }

        #endregion
    }
}
