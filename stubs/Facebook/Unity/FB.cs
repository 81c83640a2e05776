// Stand-in for the Facebook SDK for Unity (Facebook.Unity): nobody is logged in, a login answers cancelled, app events are written to the console.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

        public static void Init(Action onInitComplete)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp()
        {
            Log("ActivateApp");
        }

        // There is no Facebook account on this machine: the login dialog is answered as cancelled.
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, Action<ILoginResult> callback)
        {
            callback?.Invoke(new Result("{\"cancelled\":true}"));
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }

        // The Graph API answers a request without an access token with an OAuthException.
        public static void API(string query, HttpMethod method, Action<IGraphResult> callback, IDictionary<string, string> formData = null)
        {
            Log("API " + method + " " + query);
            callback?.Invoke(new Result("{\"error\":{\"message\":\"An active access token must be used to query information about the current user.\",\"type\":\"OAuthException\",\"code\":2500}}"));
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "")
        {
            Log("AppRequest " + title + ": " + message);
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            Log("LogAppEvent " + logEvent + (valueToSum.HasValue ? " " + valueToSum.Value : "") + Format(parameters));
        }

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
            Log("LogPurchase " + logPurchase + " " + currency + Format(parameters));
        }

        static string Format(Dictionary<string, object> parameters)
        {
            return parameters == null ? "" : " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}";
        }

        static void Log(string message)
        {
            Console.WriteLine("[Facebook] " + message);
        }

        public static class Canvas
        {
            // Payments run only inside Facebook's canvas, which is not here: the dialog is answered as cancelled, nothing is paid.
            public static void Pay(string product, string action = "purchaseitem", int quantity = 1, int? quantityMin = null, int? quantityMax = null, string requestId = null, string pricepointId = null, string testCurrency = null, Action<IPayResult> callback = null)
            {
                Log("Canvas.Pay " + action + " " + quantity + " " + product);
                callback?.Invoke(new Result("{\"error_code\":1383010,\"error_message\":\"User canceled the order.\"}"));
            }
        }
    }
}
