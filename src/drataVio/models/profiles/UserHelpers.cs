/*
 * Extension helpers for user profiles: identity against Models.user, rank icon and text, group
 * text and opening the profile page. A full profile opens directly; otherwise the own ID uses
 * Models.user, and other IDs are fetched with GetUser before the window opens.
 */
using UnityEngine;

using drataVio.core;
using drataVio.core.actions;
using prefabs;
using prefabs.profile;
using scene;

namespace drataVio.models.profiles {
    public static class UserHelpers {

        /* check if user is my user */
        public static bool IsMyUser(this IUserProfile user) {
            return user.userID == Models.user.userID;
        }

        public static Sprite RankIcon(this IUserProfile user) {
            return Models.con.GetRankSprite(user.rank);
        }

        public static string RankText(this IUserProfile user) {
            // The rank number forms the key, e.g. rank 3 reads "rank_3".
            return Models.i18n.Get("rank_" + user.rank);
        }

        public static string GroupText(this IUserProfile user) {
            return user.group == null ? Models.i18n.Get("profile.noGroup") : user.group.GroupText();
        }

        public static void DisplayProfile(this IUserProfile user) {
            var full = user as IUserProfileable;
            if (full == null) {
                DisplayProfile(user.userID);
            } else {
                ShowProfileWindow(full);
            }
        }

        public static void DisplayProfile(int userID) {
            // Non-positive IDs open nothing.
            if (userID <= 0) return;

            if (Models.user.userID == userID) {
                ShowProfileWindow(Models.user);
            } else {
                new GetUser(userID).Run(result => { ShowProfileWindow(result.user); });
            }
        }

        public static void ShowProfileWindow(IUserProfileable user) {
            // The own profile opens its own page without passing the user.
            if (user.IsMyUser()) {
                Fullscreen.Show<MyProfilePageController>();
            } else {
                Fullscreen.Show<ProfilePageController>(p => { p.Init(user); });
            }
        }

    }

}
