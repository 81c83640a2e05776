/*
 * Sends an access token to "refreshFacebookFriends" and reads the reply as GetFacebookFriendList's
 * result.
 */
namespace drataVio.core.actions
{
    public sealed class RefreshFacebookFriends : AbstractUserAction<GetFacebookFriendList.Result>
    {
        public RefreshFacebookFriends(ActionButton button, string accessToken) : base("refreshFacebookFriends", button)
        {
            AddField("accessToken", accessToken);
        }
    }
}
