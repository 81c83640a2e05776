// Stand-in for the Android install-referrer plugin (Plugins.Android): there is no Play Store here, so no install is a store install and no referrer arrives.
using RSG;

namespace Plugins.Android
{
    public static class SealGooglePlayReferrer
    {
        public static IPromise<string> GetReferrer(IPromiseTimer promiseTimer)
        {
            return Promise<string>.Resolved("");
        }
    }
}
