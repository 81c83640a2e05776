/*
 * Builds the "setTraining" action for a button, with the whole string-keyed training map sent as
 * one JSON string.
 */
using System.Collections.Generic;
using drataVio.models;
using Newtonsoft.Json;

namespace drataVio.core.actions
{
    public sealed class SetTraining : AbstractUserAction<DefaultResult>
    {
        public SetTraining(ActionButton button, Dictionary<string, Town.UnitTraining> training) : base("setTraining", button)
        {
            AddField("training", JsonConvert.SerializeObject(training));
        }
    }
}
