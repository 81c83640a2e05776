// Stand-in for the Deeplinks plugin (links that open the app): no link ever arrives here.
using System;

namespace Deeplinks
{
    public static class Deeplink
    {
        public static event Action<string> Received;
    }
}
