// Stand-in for Unity Ads (UnityEngine.Advertisements): only what the game calls. See the README.
namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }
}
