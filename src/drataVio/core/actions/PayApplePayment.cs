/*
 * Sends "payApplePayment" with the purchase payload, price and currency.
 */
using System.Globalization;

namespace drataVio.core.actions
{
    public sealed class PayApplePayment : AbstractAction<DefaultResult>
    {
        public PayApplePayment(string payload, decimal price, string currency) : base("payApplePayment")
        {
            AddField("payload", payload);
            // Invariant culture writes the price with a dot whatever the device locale.
            AddField("price", price.ToString(CultureInfo.InvariantCulture));
            AddField("currency", currency);
        }
    }
}
