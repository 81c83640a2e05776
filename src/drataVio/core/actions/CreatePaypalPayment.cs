/*
 * Starts a PayPal payment for a product and game offer; it takes no action button. The result's
 * approvalUrl holds the URL from the reply.
 */
namespace drataVio.core.actions
{
    public sealed class CreatePaypalPayment : AbstractAction<CreatePaypalPayment.Result>
    {
        public CreatePaypalPayment(string productID, int offerID) : base("createPaypalPayment")
        {
            AddField("productID", productID);
            // The offer ID is sent under the field name gameOfferID.
            AddField("gameOfferID", offerID);
        }

        public class Result : AResult
        {
            public string approvalUrl;
        }
    }
}
