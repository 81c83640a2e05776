/*
 * Sends "payAmazonPayment" with user, receipt, price and currency, expecting no result data.
 */
using System.Globalization;

namespace drataVio.core.actions
{
    public sealed class PayAmazonPayment : AbstractAction<DefaultResult>
    {
        public PayAmazonPayment(string userId, string receiptId, decimal price, string currency) : base("payAmazonPayment")
        {
            AddField("userId", userId);
            AddField("receiptId", receiptId);
            // Invariant culture keeps the decimal point, so 4.99 never goes out as "4,99" on some
            // device locales.
            AddField("price", price.ToString(CultureInfo.InvariantCulture));
            AddField("currency", currency);
        }
    }
}
