/*
 * Shows a row of up to two achievement cards; the right card is hidden when the row has no second
 * achievement, as in the last row of an odd-length list.
 */
namespace prefabs.profile {
    public class AchievementRowEntity : InfiniteScroller<AchievementScroller.Row>.Entry {
        public AchievementEntity left, right;

        public override void SetData(AchievementScroller.Row data) {
            left.SetData(data.left);
            if (data.right == null) {
                right.SetActive(false);
            } else {
                right.SetActive(true);
                right.SetData(data.right);
            }
        }
    }
}
