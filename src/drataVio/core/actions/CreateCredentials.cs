/*
 * Creates login credentials from an email and password, both sent as plain fields, and expects the
 * default result.
 */
namespace drataVio.core.actions
{
    public class CreateCredentials : AbstractUserAction<DefaultResult>
    {
        public CreateCredentials(ActionButton button, string email, string password) : base("createCredentials", button)
        {
            AddField("email", email);
            AddField("password", password);
        }
    }
}
