// Stand-in for Firebase for Unity (Firebase): dependencies are available, analytics calls are written to the console, no dynamic link ever arrives.
using System.Threading.Tasks;

namespace Firebase
{
    public sealed class FirebaseApp
    {
        // Nothing here depends on Google Play services: everything Firebase needs is there.
        public static DependencyStatus CheckDependencies()
        {
            return DependencyStatus.Available;
        }

        public static Task FixDependenciesAsync()
        {
            return Task.CompletedTask;
        }
    }
}
