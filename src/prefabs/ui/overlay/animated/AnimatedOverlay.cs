/*
 * Static entry points that turn a consumed item, quest reward or daily reward into Content and
 * pass it to the scene's animated overlay. Visibility is read from whether that overlay object is
 * active, and closing reuses the overlay's own click handler.
 */
#region

using drataVio.core.actions;
using static drataVio.models.Constants;

#endregion

namespace prefabs.ui.overlay.animated {
  public static class AnimatedOverlay {
    public static void Show(ConsumeInventoryItem.Result consumed) {
      Show(Content.For(consumed));
    }

    public static void Show(Quest.QuestReward reward) {
      Show(Content.For(reward));
    }

    public static void Show(ClaimDailyReward.DailyReward reward) {
      Show(Content.For(reward));
    }

    private static void Show(Content content) {
      scene.GameController.instance.animatedOverlay.Show(content);
    }

    /// <summary>
    /// This checks activeSelf, the overlay's own active flag, regardless of whether its parents are
    /// active.
    /// </summary>
    public static bool IsVisible() {
      return scene.GameController.instance.animatedOverlay.gameObject.activeSelf;
    }

    public static void Close() {
      scene.GameController.instance.animatedOverlay.OnClick();
    }
  }
}
