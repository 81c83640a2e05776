// Stand-in for the Unity engine (UnityEngine.SocialPlatforms): only what the game calls. See the README.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface IAchievement
    {
        string id { get; set; }
        double percentCompleted { get; set; }
        void ReportProgress(Action<bool> callback);
    }
}
