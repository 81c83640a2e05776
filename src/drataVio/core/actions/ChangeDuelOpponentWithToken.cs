/*
 * Requests a new duel opponent under changeDuelOpponentWithToken; no currency spend is reported.
 */
namespace drataVio.core.actions
{
    public class ChangeDuelOpponentWithToken : AbstractUserAction<GetDuelOpponent.Result>
    {
        public ChangeDuelOpponentWithToken(ActionButton button) : base("changeDuelOpponentWithToken", button)
        {
        }
    }
}
