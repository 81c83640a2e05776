// Stand-in for Firebase for Unity (Firebase): dependencies are available, analytics calls are written to the console, no dynamic link ever arrives.
using System;

namespace Firebase.DynamicLinks
{
    public static class DynamicLinks
    {
        public static event EventHandler<ReceivedDynamicLinkEventArgs> DynamicLinkReceived;
    }
}
