/*
 * Sends buyAndStartTownDecoration for an id and, after success, reports the caller-supplied coin
 * amount under "townDecoration".
 */
using System;
using drataVio.models;

namespace drataVio.core.actions
{
    public sealed class BuyAndStartTownDecoration : AbstractUserAction<DefaultResult>
    {
        private readonly int _decoID;
        private readonly int _coinsNeeded;

        public BuyAndStartTownDecoration(ActionButton button, int id, int coinsNeeded) : base(
            "buyAndStartTownDecoration", button)
        {
            _decoID = id;
            _coinsNeeded = coinsNeeded;
            // The id is checked against Models.con.townDecorations before any field is added. An
            // unknown id therefore throws ArgumentException and no request is built.
            if (!Models.con.townDecorations.ContainsKey(_decoID)) throw new ArgumentException("id = " + _decoID);
            AddField("id", _decoID);
        }

        protected override void OnSuccess(DefaultResult result)
        {
            FirebaseHelper.FireSpendVirtualCurrency("coin", _coinsNeeded, "townDecoration", _decoID.ToString());
            FacebookHelper.FireSpendVirtualCurrencyCoin(_coinsNeeded, "townDecoration", _decoID.ToString());
        }
    }
}
