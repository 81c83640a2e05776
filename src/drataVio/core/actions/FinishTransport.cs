/*
 * Finishes a transport, identified by its ware type, at a coin price the caller supplies. On
 * success it reports that price to both analytics helpers.
 */
using drataVio.models;
using static drataVio.models.Map;

namespace drataVio.core.actions
{
    public sealed class FinishTransport : AbstractUserAction<DefaultResult>
    {
        /// <summary>
        /// This price is given by the caller and not checked against anything; it is used only for
        /// the analytics reports in OnSuccess.
        /// </summary>
        private readonly int _price;
        private readonly Transport _transport;

        public FinishTransport(ActionButton button, Transport transport, int coinPrice) : base("finishTransport", button)
        {
            _transport = transport;
            _price = coinPrice;
            AddField("wareType", _transport.wareType);
        }

        protected override void OnSuccess(DefaultResult result)
        {
            FirebaseHelper.FireSpendVirtualCurrency("coin", _price,
                "finishTransport", _transport.wareType, null);

            FacebookHelper.FireSpendVirtualCurrencyCoin(_price, "finishTransport", _transport.wareType, null);
        }
    }
}
