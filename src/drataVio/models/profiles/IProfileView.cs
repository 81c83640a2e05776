/*
 * Visitor over profile kinds; each IProfile.Accept passes itself to the matching Visit overload.
 */
namespace drataVio.models.profiles
{
    public interface IProfileView
    {
        void Visit(IUserProfile profile);
        void Visit(INpcProfile profile);
        void Visit(IGroupProfile profile);
        void Visit(IAdminProfile profile);
    }
}
