/*
 * Infinite scroller typed for revenge entries, adding nothing to its base.
 */
using drataVio.core.actions;
using UnityEngine;

namespace prefabs.battleReports
{
    public class RevengeScroller : InfiniteScroller<GetPossibleRevenges.Entry>
    {
    }
}
