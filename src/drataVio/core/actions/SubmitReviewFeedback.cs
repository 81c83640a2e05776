/*
 * Builds the "submitReviewFeedback" action for a button, with the feedback text as its only field.
 */
namespace drataVio.core.actions
{
    public sealed class SubmitReviewFeedback : AbstractUserAction<DefaultResult>
    {
        public SubmitReviewFeedback(ActionButton button, string text) : base("submitReviewFeedback", button)
        {
            AddField("text", text);
        }
    }
}
