/*
 * Infinite scroller typed for group-war battle entries, adding nothing to its base.
 */
using drataVio.core.actions;
using UnityEngine;

namespace prefabs.battleReports
{
    public class GroupWarScroller : InfiniteScroller<GetGroupWarBattles.Entry>
    {
    }
}
