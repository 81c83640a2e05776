/*
 * Full-screen profile page for any IUserProfileable. Init stores the profile, pushes it into the
 * user, group, achievement and medal panels, sets up the friend buttons and closes the mail box.
 * Button handlers play the click sound and run server actions (AddFriend, RemoveFriend,
 * SendMessage), each wrapped in an ActionButton around its own button. Friend actions replace
 * _user with the returned profile and redraw the friend buttons from its new status. Visiting a
 * town moves to the town's visit state and passes a callback that reopens this page for the town's
 * owner.
 */
using System;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.profiles;
using drataVio.models.types;
using drataVio.town;
using scene.audio;
using scene.transitions;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.profile
{
    public class ProfilePageController : FullscreenWindow
    {
        [Header("Action Buttons")]
        public Button btnVisitTown;

        public Button addFriend;
        public Text addFriendText;

        public Button removeFriend;
        public Text removeFriendText;

        public Image friendlistDisabledIndicator;

        public Button mindControl;

        public Button actionSendMail;
        public GameObject sendMailBox;
        public InputField sendMailInput;

        [Header("Components")]
        public ProfileUserInfo profileUser;
        public ProfileGroupInfo profileGroup;
        public ProfileAchievementInfo profileAchievements;
        public ProfileMedalInfo profileMedals;

        /// <summary>
        /// Replaced by the result of each friend action, so later actions see the current
        /// friendStatus.
        /// </summary>
        private IUserProfileable _user;

        public void Init(IUserProfileable user)
        {
            _user = user;

            profileUser.Refesh(_user);
            profileGroup.RefreshGroup(_user);
            profileAchievements.Refresh(_user);
            profileMedals.Refresh(_user);

            PrepareActions();
            sendMailBox.SetActive(false);
        }

        /// <summary>
        /// Rebuilds the action buttons from _user; mindControl is hidden in every case.
        /// </summary>
        public void PrepareActions()
        {
            SetFriendAction(_user.friendStatus);

            mindControl.SetActive(false);
        }

        /// <summary>
        /// self shows neither button; none offers add; confirmed offers cancel; pending offers both
        /// accept and reject; active offers remove; disabled shows only the disabled indicator. A
        /// status outside these cases leaves the buttons unchanged.
        /// </summary>
        private void SetFriendAction(UserProfile.FriendStatus friendStatus)
        {
            switch (friendStatus)
            {
                case UserProfile.FriendStatus.self:
                    addFriend.SetActive(false);
                    removeFriend.SetActive(false);
                    friendlistDisabledIndicator.SetActive(false);
                    break;

                case UserProfile.FriendStatus.none:
                    addFriend.SetActive(true);
                    removeFriend.SetActive(false);
                    friendlistDisabledIndicator.SetActive(false);

                    addFriendText.text = Models.i18n.Get("profile.addFriend");
                    break;

                case UserProfile.FriendStatus.confirmed:
                    addFriend.SetActive(false);
                    removeFriend.SetActive(true);
                    friendlistDisabledIndicator.SetActive(false);

                    removeFriendText.text = Models.i18n.Get("profile.cancelFriend");
                    break;

                case UserProfile.FriendStatus.pending:
                    addFriend.SetActive(true);
                    removeFriend.SetActive(true);
                    friendlistDisabledIndicator.SetActive(false);

                    addFriendText.text = Models.i18n.Get("profile.acceptFriend");
                    removeFriendText.text = Models.i18n.Get("profile.rejectFriend");
                    break;

                case UserProfile.FriendStatus.active:
                    addFriend.SetActive(false);
                    removeFriend.SetActive(true);
                    friendlistDisabledIndicator.SetActive(false);

                    removeFriendText.text = Models.i18n.Get("profile.removeFriend");
                    break;

                case UserProfile.FriendStatus.disabled:
                    addFriend.SetActive(false);
                    removeFriend.SetActive(false);
                    friendlistDisabledIndicator.SetActive(true);
                    break;
            }
        }

        #region Button Events

        public void OnAddFriendClick()
        {
            Sound.BUTTON.Play();

            AddFriend();
        }

        private void AddFriend()
        {
            new AddFriend(new ActionButton(addFriend), _user)
                .Run(result =>
                     {
                          // Keeps the server's profile so the buttons reflect its status rather
                          // than the one from before the action.
                          _user = result.user;
                          SetFriendAction(_user.friendStatus);
                      });
        }

        public void OnRemoveFriendClick()
        {
            Sound.BUTTON.Play();

            RemoveFriend();
        }

        public void OnMindControlClick()
        {
        }

        private void RemoveFriend()
        {
            new RemoveFriend(new ActionButton(removeFriend), _user)
                .Run(result =>
                     {
                         // Same pattern as AddFriend: the status in the reply drives the buttons.
                         _user = result.user;
                         SetFriendAction(_user.friendStatus);
                     }
                );
        }

        public void OnSendMailClick()
        {
            Sound.BUTTON.Play();

            // Clears any earlier draft each time the box opens.
            sendMailInput.text = string.Empty;
            sendMailBox.SetActive(true);
        }

        public void OnCancelMailClick()
        {
            Sound.BUTTON.Play();

            sendMailBox.SetActive(false);
        }

        public void OnSubmitMailClick()
        {
            Sound.BUTTON.Play();

            SendMail();
        }

        private void SendMail()
        {
            // Input made only of whitespace counts as empty and is rejected with an error dialog,
            // with no call to the server.
            var text = sendMailInput.text.Trim();
            if (string.IsNullOrEmpty(text))
            {
                Dialog.Error(Models.i18n.Get("message.compose.noMessage"));
                return;
            }

            // The cast requires the profile object to also implement IUserProfile; otherwise it
            // throws InvalidCastException.
            new SendMessage(new ActionButton(actionSendMail), (IUserProfile)_user, text)
                .Run(result =>
                     {
                         sendMailBox.SetActive(false);
                     }
                );
        }

        public void OnVisitTownClick()
        {
            Sound.BUTTON.Play();

            ShowTown();
        }

        private void ShowTown()
        {
            var user = _user;
            // The second argument opens this page through ShowIgnoringHistory, initialised with
            // the town controller's owner rather than the stored _user.
            Transitions.InstantTo(new TownController.VisitState(user),
                                  () => Fullscreen.ShowIgnoringHistory<ProfilePageController>(p => p.Init(scene.Controllers.town.GetOwner())));
        }

        public void SwitchToGroup()
        {
            // A profile without a group does nothing here.
            if (_user.group != null)
            {
                GroupHelpers.DisplayProfile(_user.group);
            }
        }

        #endregion
    }
}
