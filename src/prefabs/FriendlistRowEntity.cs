/*
 * Fills one row of up to five friend slots from a shared friend array, using the row's startIndex
 * to endIndex range.
 */
using drataVio.core.actions;
using drataVio.core;
using prefabs;


namespace prefabs
{
    public class FriendlistRowEntity : InfiniteScroller<FriendlistScroller.Row>.Entry
    {
        public FriendlistItem[] friendlistItems;

        public override void SetData(FriendlistScroller.Row data)
        {
            SetData(data.friends, data.startIndex, data.endIndex);
        }

        private void SetData(GetFriendList.Friend[] data, int startIndex, int endIndex)
        {
            int j = 0;
            // Slot j shows data[i]. For example, the row 10 to 12 fills slots 0 and 1.
            for (int i = startIndex; i < endIndex; ++i, ++j)
            {
                friendlistItems[j].SetActive(true);
                friendlistItems[j].SetData(data[i]);
            }
            // Hides the slots left over up to five, so friendlistItems must hold at least five
            // items.
            for (; j < 5; ++j)
            {
                friendlistItems[j].SetActive(false);
            }
        }
    }
}
