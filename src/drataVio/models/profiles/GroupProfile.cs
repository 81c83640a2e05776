/*
 * GroupProfile carries the basic fields used to show any group, and GroupProfileable adds the
 * detailed fields that Group itself has, without Group's change events. Accept is defined only on
 * GroupProfile, so the view's Visit overload is chosen for GroupProfile even when the object is a
 * GroupProfileable.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using static drataVio.models.Group;

namespace drataVio.models.profiles
{
    public class GroupProfile : IGroupProfile
    {
        public GroupProfile()
        {
        }

        public string name { get; set; }
        public string image { get; set; }

        public void Accept(IProfileView view)
        {
            view.Visit(this);
        }

        public int groupID { get; set; }
        public string tag { get; set; }
        public string bossName { get; set; }
        public int numMembers { get; set; }
    }


    public class GroupProfileable : GroupProfile, IGroupProfileable
    {
        public GroupProfileable()
        {
        }

        public int rankPoints { get; set; }
        /// <summary>
        /// Members are keyed by an int, the same shape as Group.members.
        /// </summary>
        public Dictionary<int, Member> members { get; set; }
        public string profileText { get; set; }
        public string motd { get; set; }
        public bool applying { get; set; }
        public bool searching { get; set; }
        public types.Achievement[] achievements { get; set; }
        public int groupWarsTotal { get; set; }
        public int groupWarsWon { get; set; }
    }
}
