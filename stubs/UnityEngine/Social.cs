// Stand-in for the Unity engine (UnityEngine): only what the game calls. See the README.
using System;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine
{
    // Game Center / the active social platform: never authenticated, so every report fails.
    public static class Social
    {
        public static ILocalUser localUser { get; } = new LocalUser();

        public static IAchievement CreateAchievement() => new Achievement();

        public static void ReportScore(long score, string board, Action<bool> callback) => callback?.Invoke(false);

        public static void ShowAchievementsUI() => Debug.Log("Social.ShowAchievementsUI: not authenticated");
    }
}
