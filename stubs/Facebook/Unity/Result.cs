// Stand-in for the Facebook SDK for Unity (Facebook.Unity): nobody is logged in, a login answers cancelled, app events are written to the console.
using UnityEngine;

namespace Facebook.Unity
{
    internal sealed class Result : ILoginResult, IGraphResult, IPayResult
    {
        public Result(string rawResult)
        {
            RawResult = rawResult;
        }

        public string RawResult { get; }

        public AccessToken AccessToken => null;

        public Texture2D Texture => null;
    }
}
