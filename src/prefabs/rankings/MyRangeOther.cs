/*
 * Row for another user or group, adding the profile's name to the shared position, logo and score
 * fields.
 */
using drataVio.core.actions;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.rankings
{
    public class MyRangeOther : MyRangeEntry
    {
        [Header("Name")]
        public Text entryname;

        public override void Visit(GetRanking.UserRankProfile profile)
        {
            base.Visit(profile);
            entryname.text = profile.name;
        }

        public override void Visit(GetRanking.GroupRankProfile profile)
        {
            base.Visit(profile);
            entryname.text = profile.name;
        }
    }
}
