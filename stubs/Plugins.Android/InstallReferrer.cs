// Stand-in for the Android install-referrer plugin (Plugins.Android): there is no Play Store here, so no install is a store install and no referrer arrives.
using RSG;

namespace Plugins.Android
{
    public static class InstallReferrer
    {
        public enum Status
        {
            Starting,
            ServiceConnected,
            FeatureNotSupported,
        }

        public static IPromise<bool> IsFirstInstall(IPromiseTimer promiseTimer)
        {
            return Promise<bool>.Resolved(false);
        }

        // Connecting to the Play Store's referrer service answers at once that the feature is not supported.
        public sealed class Referrer
        {
            public Status GetStatus()
            {
                return Status.FeatureNotSupported;
            }

            public string GetInstallReferrer()
            {
                return "";
            }
        }
    }
}
