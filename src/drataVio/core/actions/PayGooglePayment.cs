/*
 * Sends "payGooglePayment" with the purchase JSON, its signature, price and currency.
 */
using System.Globalization;

namespace drataVio.core.actions
{
    public sealed class PayGooglePayment : AbstractAction<DefaultResult>
    {
        public PayGooglePayment(string json, string signature, decimal price, string currency) : base("payGooglePayment")
        {
            AddField("json", json);
            AddField("signature", signature);
            // Invariant culture writes the price with a dot whatever the device locale.
            AddField("price", price.ToString(CultureInfo.InvariantCulture));
            AddField("currency", currency);
        }
    }
}
