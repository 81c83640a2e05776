/*
 * Concrete InfiniteScroller over UserQuest rows, with no members of its own.
 */
using static drataVio.models.User;

namespace prefabs
{
    public class QuestScroller : InfiniteScroller<UserQuest>
    {
    }
}
