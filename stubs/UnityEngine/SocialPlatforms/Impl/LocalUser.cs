// Stand-in for the Unity engine (UnityEngine.SocialPlatforms): only what the game calls. See the README.
using System;

namespace UnityEngine.SocialPlatforms.Impl
{
    public class LocalUser : ILocalUser
    {
        public string id => "0";
        public bool authenticated => false;
        public void Authenticate(Action<bool> callback) => callback?.Invoke(false);
    }
}
