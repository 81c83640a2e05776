/*
 * A scroller of Facebook friends that loads more entries in pages. SetData replaces the whole
 * list, and UpdateData merges one changed profile into a matching entry. When the end of the list
 * is reached, OnEod asks the server for the next chunk and appends it, with two flags that block
 * overlapping requests and stop loading once a short chunk arrives.
 */
using drataVio.core;
using drataVio.core.actions;
using drataVio.models.profiles;
using System;
using UnityEngine;


namespace prefabs
{
    public class FacebookScroller : InfiniteScroller<GetFacebookFriendList.FacebookFriend>
    {
        private bool _requestRunning = false;
        private bool _eod = false;

        public void SetData(GetFacebookFriendList.FacebookFriend[] friends, int chunkSize)
        {
            HandleNewData(friends.Length, chunkSize);
            SetDataAndReset(friends);
        }

        public void UpdateData(IUserProfileable newData)
        {
            if (IsEmpty())
                return;

            // Finds the entry with the same userID. A profile that is not in the list is ignored
            // and never added.
            int friendIndex = Array.FindIndex(data, x => x.userID == newData.userID);
            if (friendIndex >= 0)
            {
                data[friendIndex].UpdateWithProfile(newData);
                // Rebinds the changed array through the inherited one-argument SetData, which
                // leaves the end-of-data flags unchanged.
                SetData(data);
            }
        }

        private void HandleNewData(int dataLength, int chunkSize)
        {
            // A chunk shorter than chunkSize marks the end of data. For example, with a chunkSize
            // of 20, getting 20 keeps loading, but getting 7 stops it.
            _eod = dataLength < chunkSize;
            _requestRunning = false;
        }

        protected override void OnEod()
        {
            if(_eod || _requestRunning)
                return;

            _requestRunning = true;
            // Uses the number of entries already held as the offset, so each request continues
            // where the last chunk ended. A failed request only clears the flag, so a later call
            // can retry.
            new GetFacebookFriendList(data.Length).Run(result =>
                {
                    HandleNewData(result.facebookFriends.Length, result.chunkSize);
                    if (result.facebookFriends.Length > 0)
                        AddData(result.facebookFriends);
                },
                a => { _requestRunning = false; });
        }
    }
}
