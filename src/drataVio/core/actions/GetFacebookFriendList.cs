/*
 * Pages through Facebook friends by GET, starting at offset. The result gives chunkSize and the
 * friends, each a UserProfile with portal ID, first and last name, and friend status.
 */
using drataVio.models.profiles;

namespace drataVio.core.actions
{
    public sealed class GetFacebookFriendList : AbstractAction<GetFacebookFriendList.Result>
    {
        public GetFacebookFriendList(int offset = 0) : base("getFacebookFriendList", HttpMethod.Get)
        {
            AddField("offset", offset);
        }

        public sealed class FacebookFriend : UserProfile
        {
            public string portalUserID;
            public string firstName;
            public string lastName;
            public drataVio.models.profiles.UserProfile.FriendStatus friendStatus;

            /// <summary>
            /// Overwrites the seven profile fields (userID, image, name, rank, group, groupRank,
            /// friendStatus) from the given profile. It leaves portalUserID, firstName and lastName
            /// as they were, and returns this instance so the call can be chained.
            /// </summary>
            public FacebookFriend UpdateWithProfile(IUserProfileable profile)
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
            public FacebookFriend[] facebookFriends;
        }
    }
}
