// Stand-in for Firebase for Unity (Firebase): dependencies are available, analytics calls are written to the console, no dynamic link ever arrives.
namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
    }
}
