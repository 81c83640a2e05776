/*
 * Claims the reward for one quest given by its integer ID. The result type is the nested Reward,
 * which wraps a single Quest.QuestReward.
 */
using drataVio.models;
using static drataVio.models.Constants;
using UnityEngine;

namespace drataVio.core.actions
{
    public sealed class ClaimQuestReward : AbstractUserAction<ClaimQuestReward.Reward>
    {
        public ClaimQuestReward(ActionButton button, int questID) : base("claimQuestReward", button)
        {
            AddField("questID", questID);
        }

        public sealed class Reward : AResult
        {
            public Quest.QuestReward reward;
        }
    }
}
