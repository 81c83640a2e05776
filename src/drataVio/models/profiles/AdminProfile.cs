/*
 * Fixed profile for the administrator: the name comes from the "admin" key, the image is a
 * constant string, both setters throw NotSupportedException, and Accept passes itself to the
 * view's Visit.
 */
namespace drataVio.models.profiles
{
    public class AdminProfile : IAdminProfile
    {
        public AdminProfile()
        {
        }

        public string name
        {
            get { return Models.i18n.Get("admin"); }
            set { throw new System.NotSupportedException(); }
        }

        public string image
        {
            get { return "1.1.1"; }
            set { throw new System.NotSupportedException(); }
        }

        public void Accept(IProfileView view)
        {
            view.Visit(this);
        }
    }
}
