/*
 * Static shortcuts that forward every call to the FeedbackController on App.instance and return
 * that controller where one is returned. They only work once App's Awake has set the instance.
 */
using System;
using drataVio;
using drataVio.tutorial;

using Debug = drataVio.core.Logger;

namespace prefabs {
  public static class Feedback {
    public static void Show() {
      App.instance.feedback.Show();
    }

    public static void Next() {
      App.instance.feedback.Next();
    }

    public static FeedbackController AddFeedbackMessage(string message, Action callback = null) {
      return App.instance.feedback.AddFeedbackMessage(message, callback);
    }

    public static void DiscardBattleReport(int battleID) {
      App.instance.feedback.DiscardBattleReport(battleID);
    }

    public static FeedbackController AddTutorialStep(ATutorialStep step) {
      return App.instance.feedback.AddTutorialStep(step);
    }
  }
}
