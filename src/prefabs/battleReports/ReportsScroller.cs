/*
 * Infinite scroller typed for battle report entries, adding nothing to its base.
 */
using drataVio.core.actions;
using UnityEngine;

namespace prefabs.battleReports
{
    public class ReportsScroller : InfiniteScroller<GetBattles.Entry>
    {
    }
}
