// Stand-in for Firebase for Unity (Firebase): dependencies are available, analytics calls are written to the console, no dynamic link ever arrives.
using System;

namespace Firebase.Analytics
{
    /// <summary>
    /// Writes each analytics call to the console as one "[Firebase]" line instead of sending it to
    /// Firebase; SetAnalyticsCollectionEnabled(false) only logs itself, so later events are still
    /// written, unlike Firebase, which stops collecting.
    /// </summary>
    public static class FirebaseAnalytics
    {
        public const string EventEarnVirtualCurrency = "earn_virtual_currency";
        public const string EventJoinGroup = "join_group";
        public const string EventLevelUp = "level_up";
        public const string EventLogin = "login";
        public const string EventSignUp = "sign_up";
        public const string EventSpendVirtualCurrency = "spend_virtual_currency";
        public const string EventTutorialBegin = "tutorial_begin";
        public const string EventTutorialComplete = "tutorial_complete";
        public const string EventUnlockAchievement = "unlock_achievement";
        public const string ParameterAchievementId = "achievement_id";
        public const string ParameterGroupId = "group_id";
        public const string ParameterItemName = "item_name";
        public const string ParameterItemVariant = "item_variant";
        public const string ParameterLevel = "level";
        public const string ParameterSignUpMethod = "sign_up_method";
        public const string ParameterValue = "value";
        public const string ParameterVirtualCurrencyName = "virtual_currency_name";

        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
            Log("SetAnalyticsCollectionEnabled " + enabled);
        }

        public static void SetUserId(string userId)
        {
            Log("SetUserId " + userId);
        }

        public static void SetUserProperty(string name, string property)
        {
            Log("SetUserProperty " + name + "=" + property);
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Log("LogEvent " + name + (parameters.Length > 0 ? " {" + string.Join<Parameter>(", ", parameters) + "}" : ""));
        }

        static void Log(string message)
        {
            Console.WriteLine("[Firebase] " + message);
        }
    }
}
