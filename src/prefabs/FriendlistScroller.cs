/*
 * A scroller for in-game friends that shows them in rows of five. All friends are kept in one
 * array, and each Row points into it with a start and end index. SetData splits a new list into
 * rows. UpdateData adds, changes or removes one friend, then splits the list again. OnEod loads
 * the next chunk from the server, appends it to the shared array and rebuilds the rows, with flags
 * that block overlapping requests and stop at the end of data.
 */
using System;
using System.Linq;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models.profiles;
using drataVio.models.types;


namespace prefabs
{
    public class FriendlistScroller : InfiniteScroller<FriendlistScroller.Row>
    {
        /// <summary>
        /// Every Row holds the same friends array, so data[0].friends is the complete list of
        /// friends.
        /// </summary>
        public struct Row
        {
            public GetFriendList.Friend[] friends;
            public readonly int startIndex;
            public readonly int endIndex;

            public Row(GetFriendList.Friend[] friends, int startIndex, int endIndex)
            {
                this.friends = friends;
                this.startIndex = startIndex;
                this.endIndex = endIndex;
            }
        }

        private const int ROW_LENGTH = 5;

        private bool _requestRunning = false;
        private bool _eod = false;

        public void SetData(GetFriendList.Friend[] friends, int chunkSize)
        {
            HandleNewData(friends.Length, chunkSize);
            SetDataAndReset(ToRows(friends));
        }

        public void UpdateData(IUserProfileable newData)
        {
            // With no rows, the changed profile becomes the only friend. This uses the inherited
            // SetData, so the end-of-data flags do not change.
            if (IsEmpty())
            {
                SetData(ToRows(new[]
                {
                    new GetFriendList.Friend().UpdateWithProfile(newData)
                }));
                return;
            }

            // Despite its name, rows is the flat friend array taken from the first row.
            var rows = data[0].friends;
            var friendIndex = Array.FindIndex(rows, x => x.userID == newData.userID);
            if (friendIndex >= 0)
            {
                // Status none or disabled removes the friend from the list. Any other status
                // updates the entry in place.
                if (newData.friendStatus == UserProfile.FriendStatus.none || newData.friendStatus == UserProfile.FriendStatus.disabled)
                    rows = rows.Where(x => x.userID != newData.userID).ToArray();
                else
                    rows[friendIndex].UpdateWithProfile(newData);
            }
            else
            {
                // A profile that is not in the list is appended as a new friend.
                Utilities.AddAll(ref rows, new[] {new GetFriendList.Friend().UpdateWithProfile(newData)});
            }

            SetData(ToRows(rows));
        }

        private void HandleNewData(int dataLength, int chunkSize)
        {
            // A chunk shorter than chunkSize ends loading. A full chunk allows another request.
            _eod = dataLength < chunkSize;
            _requestRunning = false;
        }

        public static Row[] ToRows(GetFriendList.Friend[] friends)
        {
            // Integer ceiling division. For example, 12 friends gives (12 + 4) / 5 = 3 rows,
            // covering 0 to 5, 5 to 10 and 10 to 12.
            var rowLength = (friends.Length + ROW_LENGTH - 1) / ROW_LENGTH; /* ceil */
            var rows = new Row[rowLength];
            for (int i = 0, len = rows.Length, j = 0; i < len; ++i, j += ROW_LENGTH)
                rows[i] = new Row(friends, j, Math.Min(j + ROW_LENGTH, friends.Length));
            return rows;
        }

        protected override void OnEod()
        {
            if(_eod || _requestRunning)
                return;

            _requestRunning = true;
            // The offset is the number of friends already held, and 0 when the list is empty. A
            // failed request only clears the flag, so a later call can retry.
            new GetFriendList(IsEmpty() ? 0 : data[0].friends.Length).Run(result =>
                {
                    HandleNewData(result.friends.Length, result.chunkSize);
                    if (result.friends.Length > 0)
                    {
                        if (IsEmpty())
                            SetData(ToRows(result.friends));
                        else
                        {
                            // Appends the new chunk to the shared array by reference, then
                            // rebuilds every row from it.
                            Utilities.AddAll(ref data[0].friends, result.friends);
                            SetData(ToRows(data[0].friends));
                        }
                    }
                },
                a => { _requestRunning = false; });
        }
    }
}
