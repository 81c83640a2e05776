// Stand-in for the Unity engine (UnityEngine.SocialPlatforms): only what the game calls. See the README.
using System;

namespace UnityEngine.SocialPlatforms.Impl
{
    public class Achievement : IAchievement
    {
        public string id { get; set; }
        public double percentCompleted { get; set; }
        public void ReportProgress(Action<bool> callback) => callback?.Invoke(false);
    }
}
