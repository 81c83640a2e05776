/*
 * Reports quest progress by sending the client objective's name as the "type" field.
 */
using drataVio.models;

namespace drataVio.core.actions
{
    public sealed class AddQuestProgress : AbstractAction<DefaultResult>
    {
        public AddQuestProgress(User.UserQuest.QuestObjective.ClientObjective obj) : base("addQuestProgress")
        {
            AddField("type", obj.name);
        }
    }
}
