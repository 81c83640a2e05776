/*
 * Sends a Facebook token as addCredentialsFacebook and reads an account status from the result.
 */
namespace drataVio.core.actions
{
    public sealed class AddCredentialsFacebook : AbstractAction<AddCredentialsFacebook.Result>
    {
        public AddCredentialsFacebook(string facebookToken) : base("addCredentialsFacebook")
        {
            AddField("facebookToken", facebookToken);
        }

        protected override void OnSuccess(Result result)
        {
            // The sign-up is reported only when the server answers with exactly "connected"; any
            // other status sends nothing.
            if (result.accountStatus == "connected") FirebaseHelper.FireSignUp("facebook");
        }

        public sealed class Result : AResult
        {
            public string accountStatus;
        }
    }
}
