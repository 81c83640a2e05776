/*
 * Sends "requestSupport" with a contact email, category and subcategory IDs and the message text,
 * from a button.
 */
namespace drataVio.core.actions
{
    public sealed class RequestSupport : AbstractUserAction<DefaultResult>
    {
        public RequestSupport(ActionButton button, string email, int catID, int subID, string message) : base("requestSupport", button)
        {
            AddField("email", email);
            AddField("catID", catID);
            AddField("subID", subID);
            AddField("message", message);
        }
    }
}
