/*
 * Sends buyTownDecoration for a known decoration id and then reports that decoration's price to
 * both analytics helpers.
 */
using System;
using drataVio.models;

namespace drataVio.core.actions
{
    public sealed class BuyTownDecoration : AbstractUserAction<DefaultResult>
    {
        private readonly int _decoID;

        public BuyTownDecoration(ActionButton button, int id) : base("buyTownDecoration", button)
        {
            _decoID = id;
            if (!Models.con.townDecorations.ContainsKey(_decoID))
                throw new ArgumentException("id = " + _decoID);
            AddField("id", _decoID);
        }

        /// <summary>
        /// The price field is used here rather than coin. It is read after the response's models
        /// are applied.
        /// </summary>
        protected override void OnSuccess(DefaultResult result)
        {
            var item = Models.con.townDecorations[_decoID];
            FirebaseHelper.FireSpendVirtualCurrency("coin", item.price, "townDecoration", _decoID.ToString());
            FacebookHelper.FireSpendVirtualCurrencyCoin(item.price, "townDecoration", _decoID.ToString());
        }
    }
}
