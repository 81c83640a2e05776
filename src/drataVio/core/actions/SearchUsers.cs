/*
 * Builds the "searchUsers" action with the term and offset as fields, passing HttpMethod.Get to
 * the base. Its Result holds the users found and a chunkSize.
 */
using drataVio.models.profiles;

namespace drataVio.core.actions
{
    public sealed class SearchUsers : AbstractUserAction<SearchUsers.Result>
    {
        public SearchUsers(ActionButton button, string term, int offset) : base("searchUsers", button, HttpMethod.Get)
        {
            AddField("term", term);
            AddField("offset", offset);
        }

        public sealed class Result : AResult
        {
            public IUserProfileable[] users;
            public int chunkSize;
        }
    }
}
