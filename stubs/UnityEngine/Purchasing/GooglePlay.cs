// Stand-in for Unity IAP (UnityEngine.Purchasing): only what the game calls. See the README.
namespace UnityEngine.Purchasing
{
    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }
}
