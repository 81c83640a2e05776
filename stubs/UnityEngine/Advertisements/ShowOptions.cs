// Stand-in for Unity Ads (UnityEngine.Advertisements): only what the game calls. See the README.
using System;

namespace UnityEngine.Advertisements
{
    public class ShowOptions
    {
        public string gamerSid { get; set; }
        public Action<ShowResult> resultCallback { get; set; }
    }
}
