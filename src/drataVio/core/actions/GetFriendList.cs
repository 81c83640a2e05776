/*
 * Pages through the in-game friend list by GET from a given offset, defaulting to 0. Each friend
 * adds online, friendStatus and iteration to UserProfile.
 */
using drataVio.models.profiles;

namespace drataVio.core.actions
{
    public sealed class GetFriendList : AbstractAction<GetFriendList.Result>
    {
        public GetFriendList(int offset = 0) : base("getFriendList", HttpMethod.Get)
        {
            AddField("offset", offset);
        }

        public sealed class Friend : UserProfile
        {
            public bool online;
            public drataVio.models.profiles.UserProfile.FriendStatus friendStatus;
            public int iteration;

            /// <summary>
            /// Copies the same seven fields as the Facebook friend version. It leaves online and
            /// iteration untouched and returns this instance.
            /// </summary>
            public Friend UpdateWithProfile(IUserProfileable profile)
            {            
                userID = profile.userID;
                image = profile.image;
                name = profile.name;
                rank = profile.rank;
                group = profile.group;
                groupRank = profile.groupRank;
                friendStatus = profile.friendStatus;
                return this;
            }
        }

        public class Result : AResult
        {
            public int chunkSize;
            public Friend[] friends;
        }
    }
}
