/*
 * Wraps Unity Ads rewarded video playback in a promise that resolves with the show result. Init
 * starts the SDK. ShowAd waits for ad readiness for up to ten seconds and then shows the rewarded
 * placement. OnAdFinished settles the pending promise. The static _showAdPromise is the shared
 * state: it is non-null from the start of ShowAd until the ad ends, times out or fails, and
 * IsAdPlaying and IsAvailable read it.
 */
using System;
using drataVio;
using drataVio.models;
using RSG;
using UnityEngine;
using UnityEngine.Advertisements;

namespace core.unityAds
{
    public static class UnityAdsHelper
    {
        private const string GAME_ID = "YOUR_UNITY_ADS_GAME_ID";

        /// <summary>
        /// Seconds ShowAd waits for Advertisement.IsReady before it rejects with a timeout.
        /// </summary>
        private const float ADS_TIMEOUT = 10f;

        private const string REWARDED_PLACEMENT_ID = "rewardedVideo";

        /// <summary>
        /// Pending result of the one ad allowed at a time. It is cleared before it is settled, so
        /// continuations already see IsAdPlaying as false.
        /// </summary>
        private static Promise<ShowResult> _showAdPromise;


        public static void Init()
        {
            if (Advertisement.isSupported && !string.IsNullOrEmpty(GAME_ID))
            {
                Advertisement.Initialize(GAME_ID, false);
            }
        }

        public static bool IsSupported()
        {
            return Advertisement.isSupported;
        }

        public static bool IsAvailable()
        {
            return Advertisement.isSupported && Advertisement.IsReady(REWARDED_PLACEMENT_ID) && !IsAdPlaying();
        }

        public static bool IsAdPlaying()
        {
            return _showAdPromise != null;
        }

        public static IPromise<ShowResult> ShowAd()
        {
            if (_showAdPromise != null)
            {
                // Only one ad may run at a time. This throws instead of rejecting, so callers are
                // expected to check IsAdPlaying or IsAvailable first.
                throw new Exception("ad is already running");
            }

            if (!Advertisement.isInitialized)
            {
                return Promise<ShowResult>.Rejected(new Exception("unity isn't initialized"));
            }

            _showAdPromise = new Promise<ShowResult>();

            var timeoutTimerPromise = App.promiseTimer.WaitFor(ADS_TIMEOUT);
            var readyTimerPromise = App.promiseTimer.WaitUntil(a => Advertisement.IsReady());

            var readyPromise = new Promise();
            // Mirrors the WaitUntil result into a plain Promise whose CurState the race handler
            // can inspect.
            readyTimerPromise.Then(readyPromise.Resolve, readyPromise.Reject).Done();

            Promise.Race(timeoutTimerPromise, readyPromise).Then(() =>
                {
                    // Race completes when either side resolves. The losing timer is then cancelled
                    // so it stops polling or counting.
                    if (readyPromise.CurState == PromiseState.Resolved)
                    {
                        App.promiseTimer.Cancel(timeoutTimerPromise);

                        Advertisement.Show(REWARDED_PLACEMENT_ID, new ShowOptions
                        {
                            gamerSid = Models.user.userID.ToString(),
                            resultCallback = OnAdFinished,
                        });
                    }
                    else
                    {
                        App.promiseTimer.Cancel(readyTimerPromise);

                        var promise = _showAdPromise;
                        _showAdPromise = null;
                        promise.Reject(new PromiseCancelledException("unity ads timeout"));
                    }
                })
                .Done();

            return _showAdPromise;
        }

        private static void OnAdFinished(ShowResult result)
        {
            var promise = _showAdPromise;
            _showAdPromise = null;

            switch (result)
            {
                // Finished and Skipped both resolve, so callers must check the value. Failed
                // rejects.
                case ShowResult.Finished: promise.Resolve(result); break;
                case ShowResult.Skipped: promise.Resolve(result); break;
                case ShowResult.Failed: promise.Reject(new PromiseCancelledException("unity ads failed to display ad")); break;
                default: throw new ArgumentOutOfRangeException("result", result, null);
            }
        }
    }
}
