// Stand-in for the Facebook SDK for Unity (Facebook.Unity): nobody is logged in, a login answers cancelled, app events are written to the console.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public sealed class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; }

        public DateTime ExpirationTime { get; }

        public IEnumerable<string> Permissions { get; }
    }
}
