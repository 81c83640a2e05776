/*
 * Plain user profile data with settable properties; Accept dispatches a profile view to its user
 * overload.
 */
namespace drataVio.models.profiles {

    public partial class UserProfile : IUserProfile {
        /* view accepting */
        public void Accept(IProfileView view) { view.Visit(this); }

        public string name { get; set; }
        public string image { get; set; }
        public int userID { get; set; }
        public int rank { get; set; }
        public IGroupProfile group { get; set; }
        public int groupRank { get; set; }
    }

}
