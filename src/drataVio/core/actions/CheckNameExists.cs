/*
 * Sends a GET query asking whether a username is taken. The result reports whether the name
 * exists, whether credentials exist and the uniquePrefix flag.
 */
namespace drataVio.core.actions
{
    public class CheckNameExists : AbstractUserAction<CheckNameExists.CheckNameExistsResult>
    {
        public CheckNameExists(ActionButton button, string username) : base("checkNameExists", button, HttpMethod.Get)
        {
            // The constructor argument is sent under the field name "name".
            AddField("name", username);
        }

        public class CheckNameExistsResult : AResult
        {
            public bool nameExists;
            public bool credentialsExist;
            public bool uniquePrefix;
        }
    }
}
