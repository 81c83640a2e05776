/*
 * Builds a GET request named "getRevengeOpponent" for the given battle ID, and declares a result
 * holding a single Revenge object.
 */
using Assets.scripts.models;

namespace drataVio.core.actions
{
    public sealed class GetRevengeOpponent : AbstractAction<GetRevengeOpponent.Result>
    {
        public GetRevengeOpponent(int battleID) : base("getRevengeOpponent", HttpMethod.Get)
        {
            AddField("battleID", battleID);
        }

        public sealed class Result : AResult
        {
            public Revenge revenge;
        }
    }
}
