/*
 * Christmas event page showing star progress toward a reward. It redraws from the user model
 * whenever that model changes while the page is enabled, and it enables claiming once enough stars
 * are collected.
 */
using UnityEngine;
using UnityEngine.UI;
using drataVio.core.actions;
using drataVio.models;
using models;

using Debug = drataVio.core.Logger;

namespace prefabs.specialEvents {
  public class XmasEventPage : Page {
    public Text description;
    public Slider progress;
    public Text progressText;
    public Button claimReward;

    public override string GetTitle() {
      return Models.i18n.Get("xmasEvent.pageTitle");
    }

    void OnEnable() {
      ChangeEventSource<User>.Changed += OnUserChanged;
    }

    void OnDisable() {
      ChangeEventSource<User>.Changed -= OnUserChanged;
    }

    void OnUserChanged() {
      Init(Models.user.xmasEvent);
    }

    public void Init(User.XmasEvent xmasData) {
      // Without event data the page keeps whatever it showed before.
      if(xmasData == null) {
        return;
      }

      progress.maxValue = xmasData.starsNeeded;
      progress.value = xmasData.stars;
      progressText.text = xmasData.stars + " / " + xmasData.starsNeeded;
      // The needed star count is wrapped in its own localized string, coloured blue, and inserted
      // as the stars parameter of the description.
      description.text = Models.i18n.Get("xmasEvent.description",
                                         "stars",
                                         Models.i18n.Get("xmasEvent.stars.number.pl",
                                                         "num",
                                                         xmasData.starsNeeded).Color(BraretiaColor.BLUE));
      // Enabled at or above the goal, so 10 of 10 stars allows claiming and 9 of 10 does not.
      claimReward.interactable = xmasData.stars >= xmasData.starsNeeded;
    }

    public void OnClaimRewardClick() {
      var action = new ClaimXmasReward(new ActionButton(claimReward), "xmasStars");
      action.Run();
    }
  }
}
