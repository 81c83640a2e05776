// Stand-in for Unity Ads (UnityEngine.Advertisements): only what the game calls. See the README.
namespace UnityEngine.Advertisements
{
    // No ad is shown: an ad ends at once with the result a test or the player sets (Finished by default).
    public static class Advertisement
    {
        public static ShowResult result { get; set; } = ShowResult.Finished;

        public static bool isSupported => true;
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            Debug.Log("Advertisement.Initialize " + gameId);
            isInitialized = true;
        }

        public static bool IsReady() => isInitialized;
        public static bool IsReady(string placementId) => isInitialized;

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Advertisement.Show " + placementId + ": " + result);
            options?.resultCallback?.Invoke(result);
        }
    }
}
