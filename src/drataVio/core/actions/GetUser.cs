/*
 * Builds the "getUser" GET request for one user ID; the result holds that user's profileable
 * object.
 */
using drataVio.models.profiles;

namespace drataVio.core.actions
{
    public sealed class GetUser : AbstractAction<GetUser.Result>
    {
        public GetUser(int userID) : base("getUser", HttpMethod.Get)
        {
            AddField("userID", userID);
        }

        public sealed class Result : AResult
        {
            public IUserProfileable user;
        }
    }
}
