/*
 * Requests a new duel opponent, parsed as GetDuelOpponent.Result. After success, it reports a coin
 * spend.
 */
using drataVio.models;

namespace drataVio.core.actions
{
    public class ChangeDuelOpponent : AbstractUserAction<GetDuelOpponent.Result>
    {
        public ChangeDuelOpponent(ActionButton button) : base("changeDuelOpponent", button)
        {
        }

        /// <summary>
        /// The cost is Models.con.game.duelChangeCoins, read after the response's models are
        /// stored.
        /// </summary>
        protected override void OnSuccess(GetDuelOpponent.Result result)
        {
            FirebaseHelper.FireSpendVirtualCurrency("coin", Models.con.game.duelChangeCoins, "changeOpponent", "duel");
            FacebookHelper.FireSpendVirtualCurrencyCoin(Models.con.game.duelChangeCoins, "changeOpponent", "duel");
        }
    }
}
