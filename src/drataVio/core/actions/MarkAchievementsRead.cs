/*
 * Sends the field-less "markAchievementsRead" action; the reply has no data.
 */
namespace drataVio.core.actions
{
    public sealed class MarkAchievementsRead : AbstractAction<DefaultResult>
    {
        public MarkAchievementsRead() : base("markAchievementsRead")
        {
        }
    }
}
