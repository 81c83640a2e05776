/*
 * Main menu window whose click handlers open other pages. Most pages open through Fullscreen.Show,
 * support opens as a Window after this menu hides, and external links go through
 * App.OpenExternalSite. Logout runs a server action and quits the app from its callback.
 */
using drataVio;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.profiles;
using prefabs.battleReports;
using prefabs.messaging;
using prefabs.profile;
using prefabs.rankings;
using prefabs.settings;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.menu {
    public class MenuPage : FullscreenWindow
    {
        public Button logoutButton;

        public void OnShowSupportClick()
        {
            // The menu hides itself first because support opens through Window.Show rather than
            // Fullscreen.
            Hide();
            Window.Show<SupportPage>();
        }

        public void OnShowProfileClick()
        {
            UserHelpers.DisplayProfile((IUserProfile)Models.user);
        }

        public void OnShowAchievementsClick()
        {
            Fullscreen.Show<AchievementsPageController>();
        }

        public void OnShowBattleReportsClick()
        {
            Fullscreen.Show<BattleReportsPageController>();
        }

        public void OnShowNewsClick()
        {
            Fullscreen.Show<NewsPageController>();
        }

        public void OnShowRankingsClick()
        {
            // The callback calls ShowCurrent on the rankings page instance.
            Fullscreen.Show<RankingPageController>(p => p.ShowCurrent());
        }

        public void OnShowFriendlistClick() 
        {
            Fullscreen.Show<FriendlistPageController>();
        }

        public void OnShowSettingsClick()
        {
            Fullscreen.Show<SettingsPageController>();
        }

        public void OnShowMessagingClick()
        {
            Fullscreen.Show<ThreadListPage>();
        }

        public void OnOpenExternalClick(string type)
        {
            scene.audio.Sound.BUTTON.Play();
            App.OpenExternalSite(type);
        }

        public void OnShowImprintClick()
        {
            scene.audio.Sound.BUTTON.Play();
            // German culture picks the German imprint key; every other language uses the English
            // one.
            App.OpenExternalSite(App.Culture.TwoLetterISOLanguageName == "de" ? "imprint_de" : "imprint_en");
        }

        public void OnShowLegalClick()
        {
            scene.audio.Sound.BUTTON.Play();
            App.OpenExternalSite(App.Culture.TwoLetterISOLanguageName == "de" ? "legal_de" : "legal_en");
        }

        public void OnLogoutClick()
        {
            scene.audio.Sound.BUTTON.Play();

            // App.Quit is called from the callback passed to Run, after the logout action reports
            // back.
            new LogoutUser(new ActionButton(logoutButton))
                .Run(delegate(DefaultResult a)
                {
                    App.Quit();
                });
        }
    }
}
