namespace drataVio.models.profiles
{
	// User profile fragment; Mostly used in rankings
	public interface IUserProfile : IProfile
	{
		int userID { get; set; }	
		int rank { get; set; }	
		/// <summary>
		/// Typed as the group fragment; a full IGroupProfileable also fits here.
		/// </summary>
		IGroupProfile group { get; set; }
		int groupRank { get; set; }
	}
}
