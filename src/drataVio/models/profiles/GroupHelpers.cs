/*
 * Extension helpers for group profiles: they test a group against the user's own group in
 * Models.group, build its display text and open its profile page. Opening uses a full profile when
 * one is at hand, the own group model for the own ID, and otherwise fetches the group with
 * GetGroup first.
 */
using System.Linq;

using drataVio.core;
using drataVio.core.actions;
using scene;

using prefabs;
using prefabs.group;


namespace drataVio.models.profiles {
    /**
     * group helper methods
     */
    public static class GroupHelpers {

        /* check if this group is my group */
        public static bool IsMyGroup(this IGroupProfile group) {
            return Models.user.hasGroup && group.groupID == Models.group.groupID;
        }

        /* check if the user is the boss of the group */
        public static bool IsBoss(this IGroupProfile group) {
            // The boss check only applies to the user's own group, since the boss ID is read from
            // Models.group.
            return group.IsMyGroup() && Models.group.GetBossID() == Models.user.userID;
        }

        public static string GroupText(this IGroupProfile group) {
            // E.g. tag "AB" and name "Wolves" give "[AB] Wolves"; without a tag, just the name.
            return string.IsNullOrEmpty(group.tag) ? group.name : "[" + group.tag + "] " + group.name;
        }

        public static void DisplayProfile(this IGroupProfile group) {
            var full = group as IGroupProfileable;
            if (full != null) {
                ShowProfileWindow(full);
            } else {
                DisplayProfile(group.groupID);
            }
        }

        public static bool CanEditGroup(this IGroupProfile group) {
            if (!group.IsMyGroup()) return false;

            Group.Member member;
            // Boss or vice may edit; a user missing from the member list may not.
            return Models.group.members.TryGetValue(Models.user.userID, out member) && (member.boss || member.vice);
        }

        public static int GetBossID(this IGroupProfileable group) {
            // First throws InvalidOperationException if no member is marked boss.
            return group.members.Values.First(v => v.boss).userID;
        }

        public static void DisplayProfile(int groupID) {
            // Non-positive IDs open nothing.
            if (groupID <= 0) return;

            if (Models.user.hasGroup && Models.group.groupID == groupID) {
                ShowProfileWindow(Models.group);
            } else {
                // The window opens in the callback, after GetGroup returns.
                new GetGroup(groupID).Run(result => { ShowProfileWindow(result.group); });
            }
        }

        public static void ShowProfileWindow(IGroupProfileable group) {
            if (group.IsMyGroup()) {
                Fullscreen.Show<GroupPageController>(p => { p.ShowMyGroup(); });
            } else {
                Fullscreen.Show<GroupViewPageController>(p => { p.Init(group); });
            }
        }

    }

}
