namespace drataVio.models.profiles
{
	// Profile of the game's admin; shown as sender of system messages
	public interface IAdminProfile : IProfile
	{
	}
}
