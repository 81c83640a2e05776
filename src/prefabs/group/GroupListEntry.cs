/*
 * Fills one group search-result row with the group's name, boss, member count out of a fixed
 * maximum of 20, score and logo.
 */
using UnityEngine;
using drataVio.models;
using drataVio.models.profiles;
using drataVio.core.actions;
using UnityEngine.UI;

namespace prefabs.group
{
    public class GroupListEntry : InfiniteScroller<SearchGroup.GroupScoreProfile>.Entry
    {
        public Logo logo;
        public Text groupText;
        public Text groupBoss;
        public Text groupMembers;
        public Text groupScore;

        public override void SetData(SearchGroup.GroupScoreProfile group)
        {
            groupText.text = GroupHelpers.GroupText(group);
            groupBoss.text = Models.i18n.Get("groupListBoss", "boss", group.bossName);
            groupMembers.text = Models.i18n.Get("groupListMembers", "members", group.numMembers, "maxMembers", 20);
            groupScore.text = group.score.ToString("N0");
            logo.SetData(group, true);
            // Only for the user's own group, and only when the logo has a button, all click
            // listeners are replaced by one that opens GroupPageController on the own-group view.
            if (!GroupHelpers.IsMyGroup(group) || !logo.button) return;

            logo.button.onClick.RemoveAllListeners();
            logo.button.onClick.AddListener(() => Fullscreen.ShowIgnoringHistory<GroupPageController>(p => p.ShowMyGroup()));
        }
    }
}
