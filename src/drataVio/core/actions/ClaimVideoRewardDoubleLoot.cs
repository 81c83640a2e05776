/*
 * Claims the video reward that doubles a battle's loot. The reply embeds the battle in the shape
 * of GetBattleInfo.Result, which includes the lootDoubled flag.
 */
namespace drataVio.core.actions
{
    public class ClaimVideoRewardDoubleLoot : AbstractUserAction<ClaimVideoRewardDoubleLoot.Result>
    {
        public ClaimVideoRewardDoubleLoot(ActionButton button, int battleID) : base("claimVideoRewardDoubleLoot", button)
        {
            AddField("battleID", battleID);
        }
        
        public sealed class Result : AResult
        {
            public GetBattleInfo.Result battle;
        }
    }
}
