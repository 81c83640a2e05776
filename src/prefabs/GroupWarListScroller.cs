/*
 * Binds the generic infinite scroller to group-war entries and adds no behavior of its own.
 */
using UnityEngine;
using drataVio.core.actions;

namespace prefabs
{
	public class GroupWarListScroller : InfiniteScroller<GetGroupWars.GroupWarEntry>
	{
	}
}
