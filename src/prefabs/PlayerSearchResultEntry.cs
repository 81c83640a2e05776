/*
 * One row of the player-search list. It shows a profile's logo, name, rank icon, group and friend
 * buttons, and handles adding or removing a friend and writing a message. The public SetData wraps
 * the profile in a one-element array. The private overload keeps the array and index, so Reinit
 * can write the server's updated user into that slot, draw the row again and pass the user to the
 * parent friend list.
 */
using drataVio.models;
using drataVio.models.profiles;
using drataVio.core.actions;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

using drataVio.core;
using drataVio.models.types;

namespace prefabs {
	public class PlayerSearchResultEntry : InfiniteScroller<IUserProfileable>.Entry {
		[Header("Parent Friendlist")]
		public FriendlistPageController parentFriendlist;

		[Space]
		[Header("Profile")]
		public Logo logo;
		public Text userName;
		public Text groupInfo;
		public Text groupRank;
		public Image rankIcon;
		public Button addFriend;
		public Button removeFriend;
		public Image friendDisabled;

		[Header("IngameMessage")]
		public SendIngameMessageForm sendIngameMessageFormPrefab;

		private IUserProfileable[] _data;
		private int _index;
		private IUserProfileable _profile;

		public override void SetData(IUserProfileable profile) {
			SetData(new[] { profile }, 0);
		}

		/// <summary>
		/// The array and index are kept only for Reinit, which writes the refreshed profile back
		/// into the same slot.
		/// </summary>
		private void SetData(IUserProfileable[] data, int index) {
			_data = data;
			_index = index;

			IUserProfileable profile = data[index];
			_profile = profile;

			logo.SetData(profile, true);
			userName.text = profile.name;

			rankIcon.sprite = UserHelpers.RankIcon(profile);

			// Without a group, both group texts are cleared. With a group, the text reads "[tag]
			// name" and the rank text comes from the localization key "group.rank." followed by
			// groupRank.
			if (profile.group == null) {
				groupInfo.text = groupRank.text = string.Empty;
			} else {
				groupInfo.text = "[" + profile.group.tag + "] " + profile.group.name;
				groupRank.text = Models.i18n.Get("group.rank." + profile.groupRank);	
			}

			// The player's own row always uses the confirmed state's buttons, whatever its
			// friendStatus is.
			SetFriendAction(UserHelpers.IsMyUser(profile) ? UserProfile.FriendStatus.confirmed : profile.friendStatus);
		}

		/// <summary>
		/// none shows add; confirmed and active show remove; pending shows both; disabled shows
		/// only the disabled marker. Any other value leaves the buttons as they were.
		/// </summary>
		private void SetFriendAction(UserProfile.FriendStatus friendStatus) {
			switch (friendStatus) {
				case UserProfile.FriendStatus.none:
					addFriend.SetActive(true);
					removeFriend.SetActive(false);
					friendDisabled.SetActive(false);
					break;
				case UserProfile.FriendStatus.confirmed:
					addFriend.SetActive(false);
					removeFriend.SetActive(true);
					friendDisabled.SetActive(false);
					break;
				case UserProfile.FriendStatus.pending:
					addFriend.SetActive(true);
					removeFriend.SetActive(true);
					friendDisabled.SetActive(false);
					break;
				case UserProfile.FriendStatus.active:
					addFriend.SetActive(false);
					removeFriend.SetActive(true);
					friendDisabled.SetActive(false);
					break;
				case UserProfile.FriendStatus.disabled:
					addFriend.SetActive(false);
					removeFriend.SetActive(false);
					friendDisabled.SetActive(true);
					break;
			}
		}

		public void OnSendMessageClick() {
			Sound.BUTTON.Play();

			PrepareSendMessageContainer();
		}

		private void PrepareSendMessageContainer() {
			// The form is created under the parent friend list, not under this row, and gets this
			// row's current profile.
			var noCharacter = Instantiate(sendIngameMessageFormPrefab, parentFriendlist.transform);
			noCharacter.SetData(_profile);
		}

		/// <summary>
		/// Success callback of both AddFriend and RemoveFriend, so the row is drawn again from the
		/// user the server returned.
		/// </summary>
		private void Reinit(GetUser.Result result) {
			_data[_index] = result.user;
			SetData(_data, _index);
			parentFriendlist.UpdateFriendListFromSearch(result.user);
		}

		public void OnAddFriendClick() {
			Sound.BUTTON.Play();

			new AddFriend(new ActionButton(addFriend), _profile).Run(Reinit);
		}

		public void OnRemoveFriendClick() {
			Sound.BUTTON.Play();

			new RemoveFriend(new ActionButton(removeFriend), _profile).Run(Reinit);
		}
	}
}
