/*
 * The subpage for the user's own group. While enabled it subscribes to Group.Changed and rebuilds
 * every panel from Models.group on each change. Refresh fills the profile, members, war stats,
 * achievements and message of the day. It shows the searching toggle only to those allowed to edit
 * the group, and shows a hint while the group has one member and no applicants.
 * OnSetSearchingClick asks yes or no and sends ModifyGroup only when the answer differs from the
 * current flag.
 */
using UnityEngine;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.types;
using drataVio.models.profiles;
using scene.audio;
using UnityEngine.UI;

namespace prefabs.group
{
    public class MyGroupPage : AFullscreenSubpage
    {
        public GroupProfileInfo profileInfo;
        public GroupMembersInfo membersInfo;
        public GroupWarInfo groupWarInfo;
        public GroupAchievementsInfo achievementsInfo;
        public Text motd;

        [Header("MemberConfig")]
        public Button searchingButton;
        public Image searchingYes;
        public Image searchingNo;

        // for new groups
        public GameObject noMemberHint;

        public void OnEnable()
        {
            // Paired with the removal in OnDisable, so only an enabled page reacts to group
            // changes.
            Group.Changed += Refresh;
        }

        void OnDisable()
        {
            Group.Changed -= Refresh;
        }

        void Refresh()
        {
            // Opens the group page's search view when the user no longer belongs to a group.
            if (!Models.user.hasGroup)
            {
                Fullscreen.ShowIgnoringHistory<GroupPageController>(p => p.ShowSearch());
            }

            profileInfo.Init(Models.group);
            membersInfo.InitForMyGroup();
            groupWarInfo.Init(Models.group);
            achievementsInfo.Init(Models.group);

            if (string.IsNullOrEmpty(Models.group.motd))
            {
                motd.text = Models.i18n.Get("group.motd").Italic();
            }
            else
            {
                motd.text = Models.group.motd;
            }

            searchingButton.SetActive(GroupHelpers.CanEditGroup(Models.group));
            // The button's target graphic follows the image that is currently visible, so its
            // transitions act on that image.
            searchingButton.targetGraphic = Models.group.searching ? searchingYes : searchingNo;
            searchingYes.SetActive(Models.group.searching);
            searchingNo.SetActive(!Models.group.searching);

            noMemberHint.SetActive(Models.group.members.Count == 1 && Models.group.applicants.Length == 0);
        }

        public override string GetTitle()
        {
            return GroupHelpers.GroupText(Models.group);
        }

        public void OnSetSearchingClick()
        {
            Dialog.YesNo(
                Models.i18n.Get("group.searching.title"),
                Models.i18n.Get("group.searching.text"),
                () =>
                {
                    // Yes sends "1" only if the group isn't searching yet; No sends "0" only if it
                    // is, so an unchanged answer sends nothing.
                    if (Models.group.searching) return;
                    new ModifyGroup(new ActionButton(searchingButton), "searching", "1").Run();
                },
                () =>
                {
                    if (!Models.group.searching) return;
                    new ModifyGroup(new ActionButton(searchingButton), "searching", "0").Run();
                },
                null
            );
        }
    }
}
