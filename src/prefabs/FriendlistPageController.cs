/*
 * Runs the friend list window. It has two tabs, in-game friends and Facebook friends, and a player
 * search that shows under both. Switching tabs resets the hints, loads that tab's list, and runs
 * the search again with the current input. The Facebook tab first gets an access token and
 * refreshes the server's Facebook friends. The result is remembered, so later visits only fetch
 * the stored list. Friend rows and search rows tell each other about profile changes through
 * UpdateFriendListFromSearch and UpdateSearchFromFriendList, so both lists show the same friend
 * status. The window also sends invites through a Facebook app request or a mailto link.
 */
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.profiles;
using drataVio.models.types;
using scene.audio;
using System;
using UnityEngine;
using UnityEngine.UI;


namespace prefabs
{
    public class FriendlistPageController : FullscreenWindow
    {
        private enum FriendPage
        {
            FRIENDS,
            FACEBOOK
        }

        [Header("Basics")]
        public Text title;
        public GameObject noFriendsHint;
        public GameObject loadingHint;

        [Space(), Header("Ingame Friends")]
        public FullscreenNavItem navFriends;
        public FriendlistScroller friendsScroller;

        [Header("Facebook Friends")]
        public FullscreenNavItem navFacebook;
        public FacebookScroller facebookScroller;
        public GameObject fbAuthenticationHint;
        public Button fbAuthenticationButton;

        [Header("Player Search")]
        public PlayerSearchScroller searchScroller;
        public InputField searchInput;
        public Button searchButton;
        public GameObject noSearchResults;
        public GameObject searchLoading;

        [Space(), Header("OS specific (will only be used on some platforms)")]
        public Button inviteWhatsApp;
        public Button inviteFacebook;

        /// <summary>
        /// Set only after a token was obtained. Until then, every visit to the Facebook tab tries
        /// to get a token again.
        /// </summary>
        private bool _fbAccessTokenChecked = false;
        private FriendPage _currentPage;

        /// <summary>
        /// Reloads the last shown tab each time the window opens. On the first open _currentPage
        /// still has its default, FRIENDS.
        /// </summary>
        private void OnEnable()
        {
            ShowPage(_currentPage);
        }

        private void SetTitle()
        {
            // The key comes from the enum name in lower case. For example, FACEBOOK gives
            // "friendlist.title.facebook".
            title.text = Models.i18n.Get("friendlist.title." + _currentPage.ToString().ToLower());
        }

        /// <summary>
        /// On the Facebook tab, only friends already in the list are updated. On the friends tab,
        /// the scroller can also add or remove the friend. Both branches then show either the list
        /// or the no-friends hint.
        /// </summary>
        public void UpdateFriendListFromSearch(IUserProfileable newData)
        {
            if (_currentPage == FriendPage.FRIENDS)
            {
                friendsScroller.UpdateData(newData);
                friendsScroller.SetActive(!friendsScroller.IsEmpty());
                noFriendsHint.SetActive(friendsScroller.IsEmpty());
            }
            else
            {
                facebookScroller.UpdateData(newData);
                noFriendsHint.SetActive(facebookScroller.IsEmpty());
                facebookScroller.SetActive(!facebookScroller.IsEmpty());
            }
        }

        /// <summary>
        /// Passes a changed profile from a friend row to the search results.
        /// </summary>
        public void UpdateSearchFromFriendList(IUserProfileable newData)
        {
            searchScroller.UpdateData(newData);
        }

        private void ShowPage(FriendPage page)
        {
            switch (page)
            {
                case FriendPage.FRIENDS:
                    ShowFriendPage();
                    break;
                case FriendPage.FACEBOOK:
                    ShowFacebookPage();
                    break;
            }
        }

        private void ShowFriendPage()
        {
            _currentPage = FriendPage.FRIENDS;
            SetTitle();
            navFriends.SetState(true);
            navFacebook.SetState(false);
            // The loading hint stays visible until the GetFriendList callback hides it.
            loadingHint.SetActive(true);
            facebookScroller.SetActive(false);
            fbAuthenticationHint.SetActive(false);

            LoadIngameFriends();
            // Runs the search again with the current input, so results stay visible across tab
            // changes.
            Search();
        }

        private void ShowFacebookPage()
        {
            _currentPage = FriendPage.FACEBOOK;
            SetTitle();
            navFacebook.SetState(true);
            navFriends.SetState(false);
            friendsScroller.SetActive(false);

            // After one successful token check, only the stored list is fetched. Otherwise the
            // token flow runs and also refreshes the server's friend data.
            if (_fbAccessTokenChecked)
                LoadFacebookFriends();
            else
                HandleFacebookAccessToken();

            Search();
        }

        private void HandleFacebookAccessToken()
        {
            FacebookHelper
                .GetAccessToken()
                .Then(accessToken =>
                {
                    fbAuthenticationHint.SetActive(false);
                    loadingHint.SetActive(true);

                    // The authentication button is wrapped as the action's button, and the refresh
                    // result fills the Facebook scroller.
                    new RefreshFacebookFriends(new ActionButton(fbAuthenticationButton), accessToken)
                        .Run(result =>
                        {
                            loadingHint.SetActive(false);
                            AssignFacebookFriendResult(result);
                        });

                    // Set right after the refresh request is sent, not when it finishes.
                    _fbAccessTokenChecked = true;
                }, e => {
                    // When no token is available, the no-friends hint is replaced by the
                    // authentication hint and its button.
                    noFriendsHint.SetActive(false);
                    fbAuthenticationHint.SetActive(true);
                })
                .Done();
        }

        private void LoadIngameFriends()
        {
            // Always starts at offset 0. Later chunks are loaded by FriendlistScroller itself.
            new GetFriendList(0).Run(result => {
                loadingHint.SetActive(false);
                if (result.friends.Length > 0)
                {
                    friendsScroller.SetActive(true);
                    friendsScroller.SetData(result.friends, result.chunkSize);

                    noFriendsHint.SetActive(false);
                }
                else
                {
                    friendsScroller.SetActive(false);
                    noFriendsHint.SetActive(true);
                }
            });
        }

        private void LoadFacebookFriends()
        {
            new GetFacebookFriendList(0)
                .Run(result => {
                    AssignFacebookFriendResult(result);
                });
        }

        private void AssignFacebookFriendResult(GetFacebookFriendList.Result result)
        {
            // An empty result hides the scroller and shows the no-friends hint instead.
            if (result.facebookFriends.Length > 0)
            {
                facebookScroller.SetActive(true);
                facebookScroller.SetData(result.facebookFriends, result.chunkSize);

                noFriendsHint.SetActive(false);
            }
            else
            {
                facebookScroller.SetActive(false);
                noFriendsHint.SetActive(true);
            }
        }

        /// <summary>
        /// An empty term clears the whole search area. A non-empty term that fails CheckLength(3,
        /// 31) returns without any change, so earlier results stay visible. Otherwise the first
        /// page of results is requested from offset 0.
        /// </summary>
        private void Search()
        {
            var searchTerm = searchInput.text.Trim();
            if (searchTerm.Length == 0)
            {
                searchScroller.SetActive(false);
                noSearchResults.SetActive(false);
                searchLoading.SetActive(false);
                return;
            }

            if (!searchTerm.CheckLength(3, 31))
                return;

            searchScroller.SetActive(false);
            noSearchResults.SetActive(false);
            searchLoading.SetActive(true);
            new SearchUsers(
                    new ActionButton(searchButton),
                    searchTerm,
                    0
                )
                .Run(result =>
                {
                    searchLoading.SetActive(false);
                    // The term is passed to the scroller along with the results.
                    if (result.users.Length > 0)
                    {
                        searchScroller.SetActive(true);
                        searchScroller.SetData(result.users, result.chunkSize, searchTerm);
                    }
                    else
                    {
                        searchScroller.SetActive(false);
                        noSearchResults.SetActive(true);
                    }
                });
        }

        public void OnSearchInputValueChanged()
        {
            var searchTerm = searchInput.text.Trim();
            // The button stays enabled for an empty term, which clears the results, and for any
            // term that passes CheckLength(3, 31).
            searchButton.interactable = searchTerm.Length == 0 || searchTerm.CheckLength(3, 31);
        }

        public void OnSearchInputEndEdit()
        {
            // Input.inputString holds the characters typed in this frame. Searching only when it
            // ends in a newline means losing focus does not start a search.
            if (Input.inputString.EndsWith("\n"))
            {
                // enter pressed
                OnStartSearchClick();
            }
        }

        public void OnStartSearchClick()
        {
            // Uses the button's interactable state as the check, so Enter follows the same length
            // rule as a click.
            if (!searchButton.interactable)
                return;

            Sound.BUTTON.Play();
            Search();
        }

        public void OnNavFriendsClick()
        {
            Sound.BUTTON.Play();
            if (_currentPage != FriendPage.FRIENDS)
                ShowFriendPage();
        }

        public void OnNavFacebookClick()
        {
            Sound.BUTTON.Play();
            if (_currentPage != FriendPage.FACEBOOK)
                ShowFacebookPage();
        }

        public void OnFbAuthenticateClick()
        {
            Sound.BUTTON.Play();
            HandleFacebookAccessToken();
        }

        public void OnFacebookInviteClick()
        {
            Sound.BUTTON.Play();
            var inviteText = Models.i18n.Get("friends.inviteFacebookText",
                "name", Models.user.name,
                "storeUrl", Models.con.game.TryGetUrl("gameWebsite")
            );
            // The app request dialog opens only after an access token is available. Without one,
            // an error dialog is shown.
            FacebookHelper.GetAccessToken()
                .Then(a => Facebook.Unity.FB.AppRequest(inviteText,
                    to: null,
                    filters: null,
                    excludeIds: null,
                    maxRecipients: null,
                    data: string.Empty,
                    title: Models.i18n.Get("friends.inviteFacebookTitle")))
                .Catch(a => Dialog.Error(Models.i18n.Get("friends.errFbNotLoggedIn"), null))
                .Done();
        }

        public void OnMailInviteClick()
        {
            Sound.BUTTON.Play();
            var inviteText = Models.i18n.Get("friends.inviteMailText",
                "name", Models.user.name,
                "storeUrl", Models.con.game.TryGetUrl("gameWebsite")
            );
            var subject = Models.i18n.Get("friends.inviteMailTitle");

            // Opens the mail client with no recipient, and the localized subject and text put into
            // the mailto link as they are.
            Application.OpenURL("mailto:?subject=" + subject + "&body=" + inviteText);
        }

        public void OnWhatsAppInviteClick()
        {
        }
    }
}
