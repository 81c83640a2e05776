/*
 * Tells whether a profile is the user's own user or group by dispatching through the profile view
 * visitor: users and groups run their own checks, while NPC and admin profiles always answer
 * false.
 */
namespace drataVio.models.profiles {

    public static class ProfileHelpers {

        public static bool IsMyUserOrGroup(this IProfile profile) {
            return myUserOrGroupSelector.Select(profile);
        }

        private sealed class MyUserOrGroupSelector : IProfileView { 
            /// <summary>
            /// Set by Visit during Accept; one shared instance holds it, so each Select overwrites
            /// it before returning.
            /// </summary>
            private bool result;

            public bool Select(IProfile profile) {
                profile.Accept(this);
                return result;
            }

            public void Visit(IUserProfile profile) { result = profile.IsMyUser(); }
            public void Visit(INpcProfile profile) { result = false; }
            public void Visit(IGroupProfile profile) { result = profile.IsMyGroup(); }
            public void Visit(IAdminProfile profile) { result = false; }
        };

        private static readonly MyUserOrGroupSelector myUserOrGroupSelector = new MyUserOrGroupSelector();

    }

}
