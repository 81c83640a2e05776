/*
 * Checks whether rewarded videos are available for the game's reward types, plays them, and then
 * claims the reward through an action. Each PlayFor method checks IsAvailable for its type and
 * shows an ad through UnityAdsHelper.ShowAd. Only when the ad is fully watched does it run the
 * matching ClaimVideoReward action with the button and any id, and it calls onSuccess when that
 * action completes.
 */
using System;
using core.unityAds;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using UnityEngine.Advertisements;
using UnityEngine.UI;

namespace core.unityAds
{
    public static class VideoReward
    {
        public enum Type
        {
            Coin, Construction, DoubleLoot, FinishTransport, PveOpponent, PvpOpponent
        }

        /// <summary>
        /// Timers with this many seconds or fewer left don't offer a video. For example, remaining
        /// 60 gives false and 61 gives true.
        /// </summary>
        private const double MIN_REMAINING_TIME = 60 /*seconds*/;


        public static bool IsAvailableInTime(Type type, double remaining)
        {
            return IsAvailable(type) && remaining > MIN_REMAINING_TIME;
        }

        public static bool IsAvailable(Type type)
        {
            // Coin rewards are withheld while Models.payment.aPayer is set. Every other type is
            // gated only by the token count and ad availability below.
            bool enabled = type != Type.Coin || !Models.payment.aPayer;
            // Needs at least one rewardedVideoToken. UnityAdsHelper.IsAvailable also requires the
            // rewarded placement to be ready and no ad to be playing.
            return enabled && Models.user.rewardedVideoToken > 0 && UnityAdsHelper.IsAvailable();
        }

        public static void PlayForCoin(Button button, Action onSuccess)
        {
            // Unavailable requests return silently, so onSuccess is never called and the caller
            // gets no signal.
            if (!IsAvailable(Type.Coin))
            {
                return;
            }

            UnityAdsHelper.ShowAd().Then(showResult =>
            {
                // Skipped ads resolve rather than reject, so this check is what denies the reward
                // for a skipped video.
                if (showResult != ShowResult.Finished)
                {
                    return;
                }

                // A timeout or display failure rejects ShowAd. That rejection reaches Done with no
                // rejection handler here, so neither the claim nor onSuccess runs.
                new ClaimVideoRewardCoin(new ActionButton(button)).Run(a => onSuccess());
            }).Done();
        }

        public static void PlayForConstruction(Button button, int nextID, Action onSuccess)
        {
            if (!IsAvailable(Type.Construction))
            {
                return;
            }

            UnityAdsHelper.ShowAd().Then(showResult =>
            {
                if (showResult != ShowResult.Finished)
                {
                    return;
                }

                new ClaimVideoRewardConstruction(new ActionButton(button), nextID).Run(a => onSuccess());
            }).Done();
        }

        public static void PlayForDoubleLoot(Button button, int battleID, Action<ClaimVideoRewardDoubleLoot.Result> onSuccess)
        {
            if (!IsAvailable(Type.DoubleLoot))
            {
                return;
            }

            UnityAdsHelper.ShowAd().Then(showResult =>
            {
                if (showResult != ShowResult.Finished)
                {
                    return;
                }

                // Passes the claim's Result through to onSuccess, unlike the parameterless
                // callbacks.
                new ClaimVideoRewardDoubleLoot(new ActionButton(button), battleID).Run(result => onSuccess(result));
            }).Done();
        }

        public static void PlayForFinishTransport(Button button, string wareType, Action onSuccess)
        {
            if (!IsAvailable(Type.FinishTransport))
            {
                return;
            }

            UnityAdsHelper.ShowAd().Then(showResult =>
            {
                if (showResult != ShowResult.Finished)
                {
                    return;
                }

                new ClaimVideoRewardFinishTransport(new ActionButton(button), wareType).Run(a => onSuccess());
            }).Done();
        }

        public static void PlayForPveOpponent(Button button, int sectorID, Action onSuccess)
        {
            if (!IsAvailable(Type.PveOpponent))
            {
                return;
            }

            UnityAdsHelper.ShowAd().Then(showResult =>
            {
                if (showResult != ShowResult.Finished)
                {
                    return;
                }

                new ClaimVideoRewardPveOpponent(new ActionButton(button), sectorID).Run(a => onSuccess());
            }).Done();
        }

        public static void PlayForPvpOpponent(Button button, System.Action<GetDuelOpponent.Result> onSuccess)
        {
            if (!IsAvailable(Type.PvpOpponent))
            {
                return;
            }

            UnityAdsHelper.ShowAd().Then(showResult =>
            {
                if (showResult != ShowResult.Finished)
                {
                    return;
                }

                // Hands the duel opponent Result from the claim to onSuccess.
                new ClaimVideoRewardPvpOpponent(new ActionButton(button)).Run(result => onSuccess(result));
            }).Done();
        }
    }
}
