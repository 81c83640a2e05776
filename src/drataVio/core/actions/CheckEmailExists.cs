/*
 * Sends a GET query asking whether an email address is already in use. The nested Result holds the
 * emailExists and uniquePrefix flags from the reply.
 */
namespace drataVio.core.actions
{
    public class CheckEmailExists : AbstractUserAction<CheckEmailExists.Result>
    {
        public CheckEmailExists(ActionButton button, string email) : base("checkEmailExists", button, HttpMethod.Get)
        {
            AddField("email", email);
        }

        public class Result : AResult
        {
            public bool emailExists;
            public bool uniquePrefix;
        }
    }
}
