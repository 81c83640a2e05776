/*
 * Sidebar buttons that open the group, quest, outpost, training and battle report pages and the
 * defense view. A label shows the defense unit count and refreshes on Town.Changed.
 */
#region

using drataVio;
using drataVio.models;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace prefabs.ui.hud {
  public sealed class HudSidebar : MonoBehaviour {
    public Text defenseNum;

    /// <summary>
    /// Subscribed once in Awake rather than per enable, so the count keeps updating even while the
    /// sidebar is inactive.
    /// </summary>
    private void Awake() {
      Town.Changed += Refresh;
    }

    private void Refresh() {
      defenseNum.text = UnitClass.DEFENSE.GetUnitCount().ToString("N0");
    }

    public void OnGroupClick() {
      scene.audio.Sound.BUTTON.Play();
      Fullscreen.Show<prefabs.group.GroupPageController>();
    }

    public void OnQuestsClick() {
      scene.audio.Sound.BUTTON.Play();
      Fullscreen.Show<Quests>();
    }

    public void OnDefenseClick() {
      scene.audio.Sound.BUTTON.Play();
      // Defense opens through the head-up display, not as a fullscreen page.
      scene.ui.UiController.headUpDisplay.ShowDefense();
    }

    public void OnOutpostClick() {
      scene.audio.Sound.BUTTON.Play();
      Fullscreen.Show<OutpostsPageController>();
    }

    public void OnTrainingClick() {
      scene.audio.Sound.BUTTON.Play();
      Fullscreen.Show<Training>();
    }

    public void OnShowBattleReportsClick() {
      scene.audio.Sound.BUTTON.Play();
      Fullscreen.Show<prefabs.battleReports.BattleReportsPageController>();
    }
  }
}
