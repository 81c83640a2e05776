/*
 * Shows the player's achievements of class "user" in a scroller, plus three progress bars for
 * achievements finished, stages reached and score. Opening the page marks unread achievements as
 * read, fills the list and subscribes to user changes. RefreshProgressSummary recomputes the bars
 * on each user change event. OnDisable removes the handler with a new delegate, which works
 * because delegates to the same method and target compare equal.
 */
using System.Linq;
using drataVio.core;
using drataVio.models;
using static drataVio.models.Constants;
using drataVio.core.actions;
using static drataVio.core.PlayPlatformHelper;
using scene.audio;
using prefabs;

namespace prefabs.profile
{
  public class AchievementsPageController : FullscreenWindow
  {
    public AchievementScroller acvScroller;
    public UnityEngine.UI.Slider progressAcv;
    public UnityEngine.UI.Text progressAcvText;
    public UnityEngine.UI.Slider progressStages;
    public UnityEngine.UI.Text progressStagesText;
    public UnityEngine.UI.Slider progressScore;
    public UnityEngine.UI.Text progressScoreText;
    public UnityEngine.GameObject playAcv;

    void OnEnable()
    {
      Init();

      ChangeEventSource<User>.Changed += new ChangeEventSource<User>.ChangeHandlerSimple(RefreshProgressSummary);
    }

    void OnDisable()
    {
      ChangeEventSource<User>.Changed -= new ChangeEventSource<User>.ChangeHandlerSimple(RefreshProgressSummary);
    }

    public void OnBackButtonClick()
    {
      Sound.BUTTON.Play();

      Fullscreen.Show<MyProfilePageController>();
    }

    public void OnGooglePlayButtonClick() {
      PlayPlatform.ShowAchievements();
    }

    void Init()
    {
      if (Models.user.numUnreadAchievements > 0 ) {
        new MarkAchievementsRead().Run();
      }

      playAcv.SetActive(drataVio.models.Models.user.hasPlayAccount);

      // Each achievement gets a sort key: its completion time in ticks when done, 0 when started
      // but unfinished, and -1 when the user lacks it. Sorting descending puts the most recently
      // finished first, then in-progress ones, then untouched ones, with ties broken by ascending
      // acvID.
      acvScroller.SetData(
        AchievementScroller.ToRows(
          (from v in Models.con.achievements.Values
            where v.clazz == "user"
            orderby (
                drataVio.models.Models.user.achievements.TryGetValue(v.acvID, out User.UserAchievement userAchievement)
                  ? userAchievement.dtDone.HasValue ? userAchievement.dtDone.Value.Ticks : 0
                  : -1
            ) descending, v.acvID ascending
            select v).ToArray()));
    }

    /// <summary>
    /// Holds the value and total for one progress bar.
    /// </summary>
    private struct AcvProgress
    {
      public int value;
      public int total;

      public void SetProgress(UnityEngine.UI.Slider slider)
      {
        // The maximum is set before the value because a Slider clamps its value to its current
        // range.
        slider.maxValue = this.total;
        slider.value = this.value;
      }
      public string GetProgressString()
      {
        // N0 gives grouped whole numbers, so 1234 and 5000 show as "1,234 / 5,000" under an
        // English culture.
        return this.value.ToString("N0") + " / " + this.total.ToString("N0");
      }
    };

    private void RefreshProgressSummary()
    {
      AcvProgress acomplished = new AcvProgress();
      AcvProgress stages = new AcvProgress();
      AcvProgress score = new AcvProgress();

      // Example: an achievement with maxStage 3 and the user at stage 2 adds 3 to the stage total
      // and 2 to the stage value, but nothing to the accomplished count. Achievements the user
      // lacks add to the totals only.
      foreach (Achievement con in from v in Models.con.achievements.Values where v.clazz == "user" select v)
      {
        acomplished.total++;
        stages.total += con.maxStage;
        score.total += con.GetScore(con.maxStage);

        if (Models.user.achievements.TryGetValue(con.acvID, out User.UserAchievement usr))
        {
          acomplished.value += usr.stage == con.maxStage ? 1 : 0;
          stages.value += usr.stage;
          score. value += con.GetScore(usr.stage);
        }
      }

      acomplished.SetProgress(progressAcv);
      progressAcvText.text =  Models.i18n.Get("acvAchievements") + ": " + acomplished.GetProgressString();
      stages.SetProgress(progressStages);
      progressStagesText.text =  Models.i18n.Get("acvStages") + ": " + stages.GetProgressString();
      score.SetProgress(progressScore);
      progressScoreText.text =  Models.i18n.Get("acvScore") + ": " + score.GetProgressString();
    }
  }
}
