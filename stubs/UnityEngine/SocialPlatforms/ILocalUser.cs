// Stand-in for the Unity engine (UnityEngine.SocialPlatforms): only what the game calls. See the README.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string id { get; }
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}
