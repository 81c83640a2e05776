/*
 * Scroller of achievement rows; ToRows packs a flat achievement array two per row for it.
 */
using static drataVio.models.Constants;

namespace prefabs.profile {
    public class AchievementScroller : InfiniteScroller<AchievementScroller.Row> {
        public struct Row {
            public readonly Achievement left, right;
            public Row(Achievement left, Achievement right) { this.left = left; this.right = right; }
        }

        /// <summary>
        /// Example with 5 achievements: 3 rows. The loop fills (0,1) and (2,3), leaving i at 4,
        /// which is the last index, so row 2 gets (4, null). With an even count i ends at Length
        /// and no extra row is added. An empty array gives no rows.
        /// </summary>
        static public Row[] ToRows(Achievement[] acvs) {
            var rows = new Row[(acvs.Length + 1) / 2];
            int ri = 0;
            int len = acvs.Length / 2;
            int i = 0;
            while (ri < len) {
                rows[ri] = new Row(acvs[i], acvs[i + 1]);
                ri++;
                i += 2;
            }
            if (i == acvs.Length - 1) {
                rows[ri] = new Row(acvs[i], null);
            }
            return rows;
        }
    }
}
