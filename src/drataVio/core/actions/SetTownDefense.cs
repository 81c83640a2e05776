/*
 * Builds the "setTownDefense" action for a button. Units, positions and boosters each go as their
 * own JSON string; for example, units {"archer": 3} give {"archer":3}.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace drataVio.core.actions
{
    public sealed class SetTownDefense : AbstractUserAction<DefaultResult>
    {
        public SetTownDefense(ActionButton button, Dictionary<string, int> units, Dictionary<string, int> positions, string[] boosters) : base("setTownDefense", button)
        {
            AddField("units", JsonConvert.SerializeObject(units));
            AddField("positions", JsonConvert.SerializeObject(positions));
            AddField("boosters", JsonConvert.SerializeObject(boosters));
        }
    }
}
