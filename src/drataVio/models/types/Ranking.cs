/*
 * Describes the ranking lists as a closed set of instances: the private constructor leaves only
 * the seven static ones, each pairing a Type with the string used over the network and with flags
 * for group and hall-of-fame lists. The types dictionary finds the instance for a Type. Static
 * helpers turn a list position into a coin reward from game configuration and into a position
 * icon. Each has its own values for the first three places and one shared value for every other
 * position.
 */
using System.Collections.Generic;
using UnityEngine;

using drataVio.core;
using scene;


/* Ranking type enum + additional configuration */
namespace drataVio.models.types {

    public sealed class Ranking {
        public enum Type { Battle, Challenge, Town, Hof, Group, HofGroups, Happening }

        public static readonly Ranking Battle = new Ranking { type = Type.Battle, typeString = "battle" };
        public static readonly Ranking Challenge = new Ranking { type = Type.Challenge, typeString = "challenge" };
        public static readonly Ranking Town = new Ranking { type = Type.Town, typeString = "town" };
        public static readonly Ranking Group = new Ranking { type = Type.Group, typeString = "group", isGroup = true };
        public static readonly Ranking Hof = new Ranking { type = Type.Hof, typeString = "hof", isHof = true };
        public static readonly Ranking HofGroups = new Ranking {
            type = Type.HofGroups,
            typeString = "groupHof",
            isGroup = true,
            isHof = true
        };
        /// <summary>
        /// Happening counts as a hall-of-fame list for single users, not for groups.
        /// </summary>
        public static readonly Ranking Happening = new Ranking {
            type = Type.Happening,
            typeString = "happening",
            isGroup = false,
            isHof = true
        };

        /// <summary>
        /// Must stay below the instances: static fields initialize in text order, so declared
        /// earlier it would store nulls.
        /// </summary>
        public static readonly Dictionary<Type, Ranking> types =
            new Dictionary<Type, Ranking> {
                { Ranking.Type.Battle, Ranking.Battle },
                { Ranking.Type.Challenge, Ranking.Challenge },
                { Ranking.Type.Town, Ranking.Town },
                { Ranking.Type.Hof, Ranking.Hof },
                { Ranking.Type.Group, Ranking.Group },
                { Ranking.Type.HofGroups, Ranking.HofGroups },
                { Ranking.Type.Happening, Ranking.Happening }
            };

        private Ranking() {
            // nop, enforce use of predefined singletons
        }

        #region attributes

        // the type
        public Type type { get; private set; }

        // typeString in network land
        public string typeString { get; private set; }

        // is group ranking?
        public bool isGroup { get; private set; }

        public bool isHof { get; private set; }

        // pretty debug printing
        public override string ToString() { return typeString; }

        #endregion

        #region static methods

        #region rank reward methods

        /// <summary>
        /// Positions 1 to 3 have their own amounts; every other value, 0 and 11 included, gets the
        /// top-ten amount.
        /// </summary>
        public static int GetHofReward(int position) {
            if (position == 1) {
                return Models.con.game.hofUsersCoinsFirst;
            } else if (position == 2) {
                return Models.con.game.hofUsersCoinsSecond;
            } else if (position == 3) {
                return Models.con.game.hofUsersCoinsThird;
            }
            return Models.con.game.hofUsersCoinsTopTen;
        }

        /// <summary>
        /// Same position scheme with the group hall-of-fame amounts.
        /// </summary>
        public static int GetGroupHofReward(int position) {
            if (position == 1) {
                return Models.con.game.hofGroupsCoinsFirst;
            } else if (position == 2) {
                return Models.con.game.hofGroupsCoinsSecond;
            } else if (position == 3) {
                return Models.con.game.hofGroupsCoinsThird;
            }
            return Models.con.game.hofGroupsCoinsTopTen;
        }

        /// <summary>
        /// Same scheme with the happening amounts.
        /// </summary>
        public static int GetHappeningReward(int position) {
            if (position == 1) {
                return Models.con.game.happeningCoinsFirst;
            } else if (position == 2) {
                return Models.con.game.happeningCoinsSecond;
            } else if (position == 3) {
                return Models.con.game.happeningCoinsThird;
            }
            return Models.con.game.happeningCoinsTopTen;
        }

        /// <summary>
        /// Rank enum values serve as indices into the position icons; positions past 3 share the
        /// top-ten icon.
        /// </summary>
        public static Sprite GetPositionSprite(int position) {
            if (position == 1) {
                return ResourceHolder.positionIconsNamed[(int) Rank.First];
            } else if (position == 2) {
                return ResourceHolder.positionIconsNamed[(int) Rank.Second];
            } else if (position == 3) {
                return ResourceHolder.positionIconsNamed[(int) Rank.Third];
            }
            return ResourceHolder.positionIconsNamed[(int) Rank.TopTen];
        }

        #endregion

        #endregion

    }

}
