/*
 * Sends addCredentials with an email. After a successful response, it reports an "email" sign-up
 * through FirebaseHelper.
 */
namespace drataVio.core.actions
{
    public class AddCredentials : AbstractUserAction<DefaultResult>
    {
        public AddCredentials(ActionButton button, string email) : base("addCredentials", button)
        {
            AddField("email", email);
        }

        protected override void OnSuccess(DefaultResult result)
        {
            FirebaseHelper.FireSignUp("email");
        }
    }
}
