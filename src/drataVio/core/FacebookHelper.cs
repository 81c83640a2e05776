/*
 * Wraps the Facebook SDK behind one initialization promise. Init starts the SDK and races it
 * against a timer, then resolves or rejects _initializedPromise. The other methods chain their SDK
 * calls on that promise, so calls made before init finishes are queued rather than dropped.
 * GetAccessToken reuses a valid cached token or asks the user to log in, and GetCurrency builds on
 * it to query the user's currency. The Fire methods log analytics events, and LoadProfileImage
 * falls back to a plain web request when initialization failed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Facebook.Unity;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using FB = Facebook.Unity.FB;

namespace drataVio.core
{
    public static class FacebookHelper
    {
        /// <summary>
        /// Shape of the Graph API /me response parsed by GetCurrency; only currency is read, and
        /// unknown JSON members are skipped by the serializer settings used there.
        /// </summary>
        public sealed class FacebookMe
        {
            public string id;
            public FacebookCurrency currency;

            /// <summary>
            /// Field names mirror the JSON keys of the currency object, since the deserializer maps
            /// by member name with no attributes.
            /// </summary>
            public sealed class FacebookCurrency
            {
                public int currency_offset;
                public float usd_exchange;
                public float usd_exchange_inverse;
                public string user_currency;
            }
        }

        /// <summary>
        /// Read permissions requested at login; a cached token is reused only if it already holds
        /// every one of these.
        /// </summary>
        static readonly string[] SCOPE = new[] { "email", "user_friends" };
        /// <summary>
        /// Seconds passed to App.promiseTimer.WaitFor before initialization is treated as timed
        /// out.
        /// </summary>
        const float INIT_TIMEOUT = 30;
        /// <summary>
        /// Replaced on each Init call, so work chained on an earlier instance keeps that instance's
        /// outcome.
        /// </summary>
        static RSG.Promise _initializedPromise;

        public static void Init() {
            _initializedPromise = new RSG.Promise();
            var initPromise = new RSG.Promise();
            var timeoutPromise = App.promiseTimer.WaitFor(INIT_TIMEOUT);
            // If the SDK resolves first, the timer is cancelled and init succeeds. If the timer
            // wins, initPromise is still pending, so the state check reports a timeout. An SDK
            // failure rejects the race and is passed straight to _initializedPromise.Reject.
            RSG.Promise.Race(initPromise, timeoutPromise).Then(() => {
                if (initPromise.CurState == RSG.PromiseState.Resolved) {
                    App.promiseTimer.Cancel(timeoutPromise);
                    _initializedPromise.Resolve();
                } else {
                    _initializedPromise.Reject(new Exception("FacebookHelper.Init timed out"));
                }
            }, _initializedPromise.Reject).Done();
            
            // A late success after the timeout still resolves initPromise, but the race has
            // already rejected _initializedPromise, so callers never see it.
            FB.Init(() => {
                if (initPromise.CurState == RSG.PromiseState.Pending) {
                    // The callback runs for both success and failure, so IsInitialized is what
                    // tells them apart.
                    if (FB.IsInitialized) {
                        FB.ActivateApp();
                        initPromise.Resolve();
                    } else {
                        initPromise.Reject(new Exception("facebook failed to Initialize"));
                    }
                }
            });
        }

        /// <summary>
        /// Records app activation again on resume, but only once init has succeeded; before Init,
        /// or after a failed or timed-out init, it does nothing.
        /// </summary>
        public static void OnResume() {
            if (_initializedPromise != null && _initializedPromise.CurState == RSG.PromiseState.Resolved) {
                FB.ActivateApp();
            }
        }

        public static RSG.IPromise<string> GetAccessToken() {
            // If init rejected, the returned promise rejects with the same error and no login
            // dialog is shown.
            return _initializedPromise.Then(() => {
                var loginPromise = new RSG.Promise<string>();
                // already logged in with facebook?
                if (FB.IsLoggedIn && Facebook.Unity.AccessToken.CurrentAccessToken != null && Facebook.Unity.AccessToken.CurrentAccessToken.ExpirationTime > DateTime.Now) {
                    // If the user declined either permission, control falls through to a new login
                    // that asks for both again.
                    var permissionsExists = SCOPE.All(p => Facebook.Unity.AccessToken.CurrentAccessToken.Permissions.Contains(p));
                    if (permissionsExists) {
                        loginPromise.Resolve(Facebook.Unity.AccessToken.CurrentAccessToken.TokenString);
                        return loginPromise;
                    }
                }

                // Success is judged by FB.IsLoggedIn, not by the result object, so any outcome
                // that leaves the user logged out is reported as a cancelled login.
                FB.LogInWithReadPermissions(SCOPE, result => {
                    if (FB.IsLoggedIn) {
                        loginPromise.Resolve(result.AccessToken.TokenString);
                    } else {
                        loginPromise.Reject(new Exception("user cancelled login"));
                    }
                });
                // The promise settles later in the login callback; returning it from Then makes
                // the outer promise wait for it.
                return loginPromise;
            });
        }

        public static RSG.IPromise<FacebookMe.FacebookCurrency> GetCurrency() {
            // A rejected login skips the Graph request entirely and passes the rejection on to the
            // caller.
            return GetAccessToken().Then(accessToken => {
                var promise = new RSG.Promise<FacebookMe.FacebookCurrency>();
                var param = new Dictionary<string, string>
                {{"accessToken", accessToken}};
                FB.API("/me?fields=currency", Facebook.Unity.HttpMethod.GET,
                    result => {
                        // Nulls and unknown members are ignored so extra or absent /me fields do
                        // not throw; TypeNameHandling.None stops any type metadata in the response
                        // from choosing the type that gets created.
                        var settings = new JsonSerializerSettings {
                            NullValueHandling = NullValueHandling.Ignore, 
                            MissingMemberHandling = MissingMemberHandling.Ignore, 
                            TypeNameHandling = TypeNameHandling.None
                        };
                        try
                        {
                            // A response without a currency object resolves with null; a body that
                            // fails to parse, or parses to null, ends up in the catch and rejects
                            // instead.
                            var userMe = JsonConvert.DeserializeObject<FacebookMe>(result.RawResult, settings);
                            promise.Resolve(userMe.currency);
                        }
                        catch (Exception e)
                        {
                            Debug.LogException(e);
                            promise.Reject(e);
                        }
                    }, 
                    param);
                return promise;
            });
        }

        /// <summary>
        /// Does nothing when init failed or when no user is logged in.
        /// </summary>
        public static void Logout() {
            _initializedPromise.Then(() => {
                if (FB.IsLoggedIn) {
                    FB.LogOut();
                }
            }).Done();
        }

        /// <summary>
        /// Like the other Fire methods, the event is logged only after init succeeds and is never
        /// logged if init fails.
        /// </summary>
        public static void FirePurchase(float price, string currency, string iapPackageName) {
            _initializedPromise.Then(() => {
                var parameters = new Dictionary<string, object>
                {
                    {"packagename", iapPackageName}
                };
                // It doesn’t work with Korean locale.. so, I changed to en US temporarily
                App.instance.ChangeThreadCulture(CultureInfo.CreateSpecificCulture("en-US"));
                FB.LogPurchase(price, currency, parameters);
                // The culture is restored to App.Culture, not to whatever culture was active
                // before the switch.
                App.instance.ChangeThreadCulture(App.Culture);
            }).Done();
        }

        public static void FireEarnVirtualCurrencyCoin(int coin, string itemName, string itemVariant) {
            _initializedPromise.Then(() => {
                var dic = new Dictionary<string, object>()
                {
                    {"Coins", coin},
                    {"ItemName", itemName},
                    {"ItemVariant", itemVariant},
                };
                // coin is passed as the event's value to sum, so totals add up coins, and it is
                // also repeated as a parameter.
                FB.LogAppEvent("earn_virtual_currency_coin", coin, dic);
            }).Done();
        }

        public static void FireSpendVirtualCurrencyCoin(int price, string name, string variant, Dictionary<string, object> extraParams = null) {
            _initializedPromise.Then(() => {
                var parameters = new Dictionary<string, object>
                {
                    {"Coins", price},
                    {"ItemName", name},
                    {"ItemVariant", variant}
                };
                if (extraParams != null) {
                    // Extra parameters are merged after the three base keys.
                    parameters.AddAllKVPFrom(extraParams);
                }
                // Unlike the earn event, no value to sum is passed, so the amount exists only in
                // the "Coins" parameter.
                FB.LogAppEvent("spend_virtual_currency_coin", parameters: parameters);
            }).Done();
        }

        public static void FireSpendVirtualCurrencyMoney(int price, string name, string variant, Dictionary<string, object> extraParams = null) {
            _initializedPromise.Then(() => {
                var parameters = new Dictionary<string, object>
                {
                    {"Coins", price},
                    {"ItemName", name},
                    {"ItemVariant", variant}
                };
                if (extraParams != null) {
                    parameters.AddAllKVPFrom(extraParams);
                }
                // Same payload as the coin spend event, including the "Coins" key for the price,
                // but sent under a different event name.
                FB.LogAppEvent("spend_virtual_currency_money", parameters: parameters);
            }).Done();
        }

        public static void FireTutorialBegin() {
            _initializedPromise.Then(() => {
                // The tutorial start is recorded under the SDK's standard registration-completed
                // event, not a tutorial event.
                FB.LogAppEvent(AppEventName.CompletedRegistration);
            }).Done();
        }

        public static void FireTutorialComplete() {
            _initializedPromise.Then(() => {
                FB.LogAppEvent(AppEventName.CompletedTutorial);
            }).Done();
        }

        public static void FireJoinGroup(int groupID) {
            _initializedPromise.Then(() => {
                var data = new Dictionary<string, object>()
                {
                    {"GroupID", groupID},
                };
                FB.LogAppEvent("join_group", parameters: data);
            }).Done();
        }

        public static void FireUnlockAchievement(int achievementID) {
            _initializedPromise.Then(() => {
                // The achievement ID is sent in the standard fb_description parameter.
                var data = new Dictionary<string, object>()
                {
                    {"fb_description", achievementID},
                };
                FB.LogAppEvent(AppEventName.UnlockedAchievement, parameters: data);
            }).Done();
        }

        public static void FireLevelUp(int newRank) {
            _initializedPromise.Then(() => {
                // The new rank goes into the standard fb_level parameter of the AchievedLevel
                // event.
                var data = new Dictionary<string, object>()
                {
                    {"fb_level", newRank},
                };
                FB.LogAppEvent(AppEventName.AchievedLevel, parameters: data);
            }).Done();
        }

        /// <summary>
        /// After a successful init the picture comes through the SDK's Graph call; if init
        /// rejected, including by timeout, the same URL is fetched with WWW in a coroutine on
        /// App.instance.
        /// </summary>
        public static void LoadProfileImage(string portalUserID, Image outImage, Vector2 size) {
            _initializedPromise.Then(() => {
                LoadProfileImageWithApi(portalUserID, outImage, size);
            }, a => {
                App.instance.StartCoroutine(LoadProfileImageWithWWW(portalUserID, outImage, size));
            }).Done();
        }

        static void LoadProfileImageWithApi(string portalUserID, Image outImage, Vector2 size) {
            FB.API("https://graph.facebook.com/" + portalUserID + "/picture?width=" + size.x + "&height=" + size.y, Facebook.Unity.HttpMethod.GET, result => {
                // The sprite rect equals the requested size with a centred pivot, and it is set as
                // overrideSprite, so the Image keeps its own sprite underneath.
                outImage.overrideSprite = Sprite.Create(result.Texture, new Rect(0, 0, size.x, size.y), new Vector2(0.5f, 0.5f));
            });
        }
        static System.Collections.IEnumerator LoadProfileImageWithWWW(string portalUserID, Image outImage, Vector2 size) {
            var texture = new Texture2D((int) size.x, (int) size.y, TextureFormat.DXT1, false);
            var www = new WWW("https://graph.facebook.com/" + portalUserID + "/picture?width=" + size.x + "&height=" + size.y);
            // Waits until the download completes before the downloaded image is loaded into the
            // texture.
            yield return www;
            www.LoadImageIntoTexture(texture);
            outImage.overrideSprite = Sprite.Create(texture, new Rect(0, 0, size.x, size.y), new Vector2(0.5f, 0.5f));
        }
    }
}
