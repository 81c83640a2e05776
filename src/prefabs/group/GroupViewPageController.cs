/*
 * A page for another group, with profile, member, war, application and achievement sections all
 * set up from the same group. While enabled it listens for Group.Changed. If Models.group now has
 * the viewed group's ID, it switches to the own group page's my-group tab without pushing history.
 */
using drataVio.models;
using drataVio.core;
using drataVio.models.profiles;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.group {
	public class GroupViewPageController : FullscreenWindow {
		public GroupProfileInfo profileInfo;
		public GroupMembersInfo membersInfo;
		public GroupWarInfo groupWarInfo;
		public GroupApplicationHandler applicationHandler;
		public GroupAchievementsInfo achievementsInfo;

		private int _groupID;

		public void Init(IGroupProfileable group) {
			_groupID = group.groupID;

			profileInfo.Init(group);
			membersInfo.InitForOtherGroups(group);
			groupWarInfo.Init(group);
			applicationHandler.Init(group);
			achievementsInfo.Init(group);

			Group.Changed += OnGroupChanged;
		}

		private void OnDisable() {
			Group.Changed -= OnGroupChanged;
		}

		private void OnGroupChanged() {
			if (Models.group.groupID == _groupID) {
				Fullscreen.ShowIgnoringHistory<GroupPageController>(p => p.ShowMyGroup());
			}
		}
	}
}
