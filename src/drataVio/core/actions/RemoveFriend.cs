/*
 * Sends "removeFriend" with only the profile's user ID; the reply is read as GetUser's result.
 */
using drataVio.models.profiles;

namespace drataVio.core.actions
{
    public sealed class RemoveFriend : AbstractUserAction<GetUser.Result>
    {
        public RemoveFriend(ActionButton button, IUserProfile user) : base("removeFriend", button)
        {
            AddField("userID", user.userID);
        }
    }
}
