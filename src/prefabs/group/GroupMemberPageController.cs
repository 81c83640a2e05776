/*
 * A page for one member of the player's group, showing the avatar, join date, stats, a rank
 * selector and a leave or remove button. Init stores the member and subscribes to Group.Changed.
 * Each change reads the member again from Models.group by userID and draws all fields again.
 * OnDisable unsubscribes. Rank buttons are gold for the member's current rank, where 1 is boss and
 * 4 is noob.
 */
using drataVio.models;
using drataVio.models.profiles;
using models;
using drataVio.core;
using drataVio.core.actions;
using prefabs.profile;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.group {
	public class GroupMemberPageController : FullscreenWindow {
		[Header("Group")]
		public Text groupName;

		[Header("Member")]
		public CircleAvatar circleAvatar;
		public Text memberName;
		public Text memberSince;
		public ProfileImage memberProfileImage;

		[Header("Rank")]
		public Button rankBoss;
		public Button rankSIC;
		public Button rankMember;
		public Button rankNoob;

		[Header("Leave/Delete")]
		public Button removeButton;
		public Text removeText;

		[Header("Stats")]
		public Text offensiveUnits;
		public Text defensiveUnits;
		public Text lastOnline;
		public Text gwTotal;
		public Text gwSectors;
		public Text gwMvp;
		public Text gwDangerous;
		public Text gwActive;

		private Group.Member _member;

		public void Init(Group.Member member) {
			_member = member;

			// OnGroupChanged reads _member.userID, so Init must run before any group change
			// arrives.
			Group.Changed += OnGroupChanged;
		}

		private void OnDisable() {
			Group.Changed -= OnGroupChanged;
		}

		private void OnGroupChanged() {
			// Nothing is drawn again once the player has no group, or when the member is no longer
			// in the member list.
			if (!Models.user.hasGroup) {
				return;
			}

			Group.Member newMember;
			if (Models.group.members.TryGetValue(_member.userID, out newMember)) {
				_member = newMember;
				Refresh();
			}
		}

		private void Refresh() {
			groupName.text = GroupHelpers.GroupText(Models.group);
			memberName.text = _member.name;
			circleAvatar.SetData(_member);
			// dtJoin is read with .Value, so this needs a join date to be present.
			memberSince.text = Models.i18n.Get("group.member.since", "since", _member.dtJoin.Value.ToLocalTime().ToString("d"));
			memberProfileImage.SetData(_member);

			RefreshRankControls();
			// && binds tighter than ||. The button shows on the player's own row, or with
			// EDIT_MEMBER when the viewer's rank number is at most the member's. Example: a viewer
			// of rank 2 sees it for rank 3 but not for rank 1.
			removeButton.SetActive(UserHelpers.IsMyUser(_member) || Models.group.HasUserRight(Group.Rights.EDIT_MEMBER) &&
			                       Models.user.groupRank <= _member.groupRank);
			removeText.text = UserHelpers.IsMyUser(_member) ? Models.i18n.Get("group.leave.title") : Models.i18n.Get("removeMember");

			offensiveUnits.text = _member.stats.offensiveUnits.ToString("N0");
			defensiveUnits.text = _member.stats.defensiveUnits.ToString("N0");
			// Being online wins over the last-online time; with neither, an error text is shown.
			if (_member.online) {
				lastOnline.text = Models.i18n.Get("group.member.stats.onlineNow");
			} else if (_member.stats.lastOnline != null) {
				lastOnline.text = Utilities.GetNaturalTime(_member.stats.lastOnline.Value.ToLocalTime());
			} else {
				lastOnline.text = Models.i18n.Get("group.member.stats.onlineError");
			}

			gwTotal.text = _member.stats.numWars.ToString("N0");
			gwSectors.text = _member.stats.numSectors.ToString("N0");
			gwMvp.text = _member.stats.numBest.ToString("N0");
			gwDangerous.text = _member.stats.numDangerous.ToString("N0");
			gwActive.text = _member.stats.numActive.ToString("N0");
		}

		public void OnDeleteMemberClick() {
			Sound.BUTTON.Play();

			// On the own row, a leave dialog with boss-specific text hides the overlay after
			// success. On other rows, dismissal starts the removal without waiting and switches to
			// the my-group tab without pushing history.
			if (UserHelpers.IsMyUser(_member)) {
				Dialog.YesNo(Models.i18n.Get("group.leave.title"),
					_member.boss ? Models.i18n.Get("group.leaveBoss.text") : Models.i18n.Get("group.leave.text"),
					() => new LeaveGroup(new ActionButton(removeButton)).Run(a => {
						Fullscreen.Hide();
					}));
			} else {
				Dialog.YesNo(Models.i18n.Get("group.dismissMember.title"),
					Models.i18n.Get("group.dismissMember.text", "name", _member.name),
					() => {
						new RemoveMember(new ActionButton(removeButton), _member.userID).Run();
						Fullscreen.ShowIgnoringHistory<GroupPageController>(p => p.ShowMyGroup());
					});
			}
		}

		private void RefreshRankControls() {
			// Example: a viewer of rank 2 with EDIT_MEMBER, a member of rank 3, and five members.
			// The boss button is off because 1 >= 2 is false; SIC, member and noob are on. A group
			// with one member disables all four.
			bool interactable = Models.group.HasUserRight(Group.Rights.EDIT_MEMBER) &&
			                    _member.groupRank >= Models.user.groupRank && Models.group.numMembers > 1;

			rankBoss.image.color = _member.groupRank == 1 ? BraretiaColor.GOLD : BraretiaColor.BLUE;
			rankSIC.image.color = _member.groupRank == 2 ? BraretiaColor.GOLD : BraretiaColor.BLUE;
			rankMember.image.color = _member.groupRank == 3 ? BraretiaColor.GOLD : BraretiaColor.BLUE;
			rankNoob.image.color = _member.groupRank == 4 ? BraretiaColor.GOLD : BraretiaColor.BLUE;

			rankBoss.interactable = interactable && 1 >= Models.user.groupRank;
			rankSIC.interactable = interactable && 2 >= Models.user.groupRank;
			rankMember.interactable = interactable && 3 >= Models.user.groupRank;
			rankNoob.interactable = interactable && 4 >= Models.user.groupRank;
		}

		public void OnSaveRankClick(int newRank) {
			Sound.BUTTON.Play();

			// Ranks of 0 or below and the member's current rank send no request.
			if (newRank > 0 && newRank != _member.groupRank) {
				new ChangeMemberRank(new ActionButton(rankNoob), _member.userID, newRank).Run();
			}
		}
	}
}
