/*
 * Requests a new opponent for a sector by sending its sectorID. On success it reports the coin
 * spend to both analytics helpers under the same labels.
 */
using drataVio.models;

namespace drataVio.core.actions
{
    public sealed class ChangeOpponent : AbstractUserAction<DefaultResult>
    {
        public ChangeOpponent(ActionButton button, int sectorID) : base("changeOpponent", button)
        {
            AddField("sectorID", sectorID);
        }

        protected override void OnSuccess(DefaultResult result)
        {
            // The coin amount comes from Models.con.game.sectorChangeCoins when OnSuccess runs,
            // not when the action is built.
            FirebaseHelper.FireSpendVirtualCurrency("coin", Models.con.game.sectorChangeCoins,
                "changeOpponent", "sector", null);
            FacebookHelper.FireSpendVirtualCurrencyCoin(Models.con.game.sectorChangeCoins,
                "changeOpponent", "sector", null);
        }
    }
}
