/*
 * Handlers for the main menu buttons. Every handler but the support one plays the button sound
 * first. Each then opens a window, a fullscreen page, the current user's profile or an external
 * site, or starts a logout that ends the app.
 */
#region

using drataVio;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.profiles;
using prefabs.profile;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace prefabs.menu {
  public class HudMainMenu : MonoBehaviour {
    public Button logoutButton;

    /// <summary>
    /// This is the only handler here that plays no button sound, and the only one that opens its
    /// page through Window rather than Fullscreen.
    /// </summary>
    public void OnShowSupportClick() {
      Window.Show<SupportPage>();
    }

    public void OnShowProfileClick() {
      scene.audio.Sound.BUTTON.Play();
      UserHelpers.DisplayProfile(Models.user);
    }

    public void OnShowAchievementsClick() {
      scene.audio.Sound.BUTTON.Play();
      Fullscreen.Show<AchievementsPageController>();
    }

    public void OnShowNewsClick() {
      scene.audio.Sound.BUTTON.Play();
      Fullscreen.Show<NewsPageController>();
    }

    public void OnShowRankingsClick() {
      scene.audio.Sound.BUTTON.Play();

      // The callback receives the ranking page and calls ShowCurrent on it.
      Fullscreen.Show<prefabs.rankings.RankingPageController>(p => {
        p.ShowCurrent();
      });
    }

    public void OnShowFriendlistClick() {
      scene.audio.Sound.BUTTON.Play();
      Fullscreen.Show<FriendlistPageController>();
    }

    public void OnShowSettingsClick() {
      scene.audio.Sound.BUTTON.Play();
      Fullscreen.Show<settings.SettingsPageController>();
    }

    public void OnShowMessagingClick() {
      scene.audio.Sound.BUTTON.Play();
      Fullscreen.Show<messaging.ThreadListPage>();
    }

    public void OnShowImprintClick() {
      scene.audio.Sound.BUTTON.Play();
      // Only the language code "de" picks the German key. Any other culture, for example "fr",
      // gets "imprint_en".
      App.OpenExternalSite(App.Culture.TwoLetterISOLanguageName == "de" ? "imprint_de" : "imprint_en");
    }

    public void OnShowLegalClick() {
      scene.audio.Sound.BUTTON.Play();
      App.OpenExternalSite(App.Culture.TwoLetterISOLanguageName == "de" ? "legal_de" : "legal_en");
    }

    /// <summary>
    /// The string set on the button binding is passed through unchanged as the site key.
    /// </summary>
    public void OnOpenExternalClick(string type) {
      scene.audio.Sound.BUTTON.Play();
      App.OpenExternalSite(type);
    }

    public void OnLogoutClick() {
      scene.audio.Sound.BUTTON.Play();

      // The logout button is handed to the action wrapped in ActionButton. App.Quit runs only
      // inside the completion callback, so the app quits after LogoutUser reports back.
      new LogoutUser(new ActionButton(logoutButton)).Run(_ => { App.Quit(); });
    }
  }
}
