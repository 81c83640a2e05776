/*
 * Builds the "startBattle" action for a button. Sector, defending user and original battle IDs go
 * as plain fields, while units, positions and booster IDs go as JSON strings. The reply is read as
 * GetBattleInfo.Result.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace drataVio.core.actions
{
    public sealed class StartBattle : AbstractUserAction<GetBattleInfo.Result>
    {
        public StartBattle(ActionButton button, int sectorID, Dictionary<string, int> units, Dictionary<string, int> positions, string[] boosterIDs, int defendingUserID, int originalBattleID) : base("startBattle", button)
        {
            AddField("sectorID", sectorID);
            AddField("units", JsonConvert.SerializeObject(units));
            AddField("positions", JsonConvert.SerializeObject(positions));
            AddField("boosterIDs", JsonConvert.SerializeObject(boosterIDs));
            AddField("defendingUserID", defendingUserID);
            AddField("originalBattleID", originalBattleID);
        }
    }
}
