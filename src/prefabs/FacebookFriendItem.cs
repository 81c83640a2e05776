/*
 * Draws one row of the Facebook friend scroller: the Facebook name and picture, the linked game
 * profile (logo, name, rank), a status or group line, and add or remove buttons chosen by friend
 * status. SetData stores the friend, and RenderView redraws every part from that stored object.
 * The add and remove buttons run server actions. The profile each action returns is merged into
 * the stored friend, the row is redrawn, and the profile is passed to parentFriendlist so the
 * search results show the same state. The message button creates a message form under the friend
 * list.
 */
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.profiles;
using drataVio.models.types;
using models;
using prefabs;
using scene.audio;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using UserProfile = drataVio.core.actions.GetFacebookFriendList.FacebookFriend;


namespace prefabs
{
    public class FacebookFriendItem : InfiniteScroller<UserProfile>.Entry
    {
        [Header("Parent Friendlist")]
        public FriendlistPageController parentFriendlist;

        [Space(), Header("Facebook Data")]
        public Image facebookImage;
        public Text facebookName;

        [Header("Profile Data")]
        public Logo playerLogo;
        public Text playerName;
        public Image playerRank;
        public Text groupText;

        public Button addFriend;
        public Button removeFriend;
        public Image friendDisabled;

        [Header("IngameMessage")]
        public SendIngameMessageForm sendIngameMessageFormPrefab;

        /// <summary>
        /// The entry currently shown. RefreshWith changes this object in place, so the scroller's
        /// data array sees the same update.
        /// </summary>
        private UserProfile _friend;

        public override void SetData(UserProfile friend)
        {
            _friend = friend;
            RenderView();
        }

        /// <summary>
        /// Merges before redrawing so the row shows the server's answer, then passes the profile on
        /// so the search list agrees with it.
        /// </summary>
        private void RefreshWith(IUserProfileable profile)
        {
            _friend.UpdateWithProfile(profile);
            RenderView();
            parentFriendlist.UpdateSearchFromFriendList(profile);
        }

        private void RenderView()
        {
            SetFacebookInfo();
            SetProfileInfo();
            SetAdditionalInfo();
            SetFriendAction();
        }

        private void SetFacebookInfo()
        {
            this.facebookName.text = this._friend.firstName + " " + this._friend.lastName;
            // Asks for a 180x180 picture for the friend's portalUserID and loads it into
            // facebookImage.
            FacebookHelper.LoadProfileImage(_friend.portalUserID, facebookImage, new Vector2(180, 180));
        }

        private void SetProfileInfo()
        {
            playerLogo.SetData(_friend, true);
            playerName.text = _friend.name;
            playerRank.sprite = UserHelpers.RankIcon(_friend);
        }

        private void SetAdditionalInfo()
        {
            // Active status is checked first, so an active friend shows the green status text and
            // never their group.
            if (_friend.friendStatus == UserProfile.FriendStatus.active) {
                groupText.text = Models.i18n.Get("friendlist.status.active");
                groupText.color = BraretiaColor.GREEN;
            }
            else if (_friend.group != null) {
                groupText.text = GroupHelpers.GroupText(_friend.group);
                groupText.color = BraretiaColor.WHITE;
            }
            else {
                groupText.text = string.Empty;
            }
        }

        /// <summary>
        /// Sets which action buttons are visible. Pending shows both add and remove. Disabled hides
        /// both buttons and shows only the disabled marker.
        /// </summary>
        private void SetFriendAction()
        {
            switch (_friend.friendStatus)
            {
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
                // Can be added again, maybe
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

        public void OnAddFriendClick()
        {
            Sound.BUTTON.Play();
            AddFriend();
        }

        /// <summary>
        /// ActionButton wraps the add button for this request. The success callback refreshes from
        /// result.user.
        /// </summary>
        private void AddFriend()
        {
            new AddFriend(
                new ActionButton(addFriend),
                _friend).Run(result =>
                {
                    RefreshWith(result.user);
                });
        }

        public void OnRemoveFriendClick()
        {
            Sound.BUTTON.Play();
            RemoveFriend();
        }

        private void RemoveFriend()
        {
            new RemoveFriend(
                new ActionButton(removeFriend),
                _friend).Run(result =>
                {
                    RefreshWith(result.user);
                });
        }

        public void OnSendMessageClick()
        {
            Sound.BUTTON.Play();
            PrepareSendMessageContainer();
        }

        /// <summary>
        /// The form is created as a child of the friend list's transform, not of this row, so
        /// scrolling or reusing the row does not move or remove it.
        /// </summary>
        private void PrepareSendMessageContainer()
        {
            SendIngameMessageForm sendInGameMessage = Instantiate(
                sendIngameMessageFormPrefab,
                parentFriendlist.transform);

            sendInGameMessage.SetData(_friend);
        }
    }
}
