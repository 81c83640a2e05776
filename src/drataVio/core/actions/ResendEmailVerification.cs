/*
 * Sends "resendEmailVerification" for the given email address, from an action button.
 */
namespace drataVio.core.actions
{
    public sealed class ResendEmailVerification : AbstractUserAction<DefaultResult>
    {
        public ResendEmailVerification(ActionButton button, string email) : base("resendEmailVerification", button)
        {
            AddField("email", email);
        }
    }
}
