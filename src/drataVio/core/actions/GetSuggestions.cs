/*
 * Builds the "getSuggestions" GET request from a button, sending a search term and users to leave
 * out.
 */
using System.Collections.Generic;
using System.Linq;
using drataVio.models.profiles;
using Newtonsoft.Json;

namespace drataVio.core.actions
{
    public sealed class GetSuggestions : AbstractUserAction<GetSuggestions.Result>
    {
        public GetSuggestions(ActionButton button, string term, List<IUserProfile> exclude) : base("getSuggestions", button, HttpMethod.Get)
        {
            AddField("term", term);
            // Only user IDs go out, as a JSON array such as [3,7]; a null list throws here.
            AddField("exclude", JsonConvert.SerializeObject(exclude.Select(u => u.userID)));
        }

        public sealed class Result : AResult
        {
            public IUserProfile[] suggestions;
        }
    }
}
