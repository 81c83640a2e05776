// Stand-in for the Facebook SDK for Unity (Facebook.Unity): nobody is logged in, a login answers cancelled, app events are written to the console.
using UnityEngine;

namespace Facebook.Unity
{
    public interface IGraphResult
    {
        string RawResult { get; }

        Texture2D Texture { get; }
    }
}
