/*
 * Forwards game events to Firebase and Facebook analytics. It also reports coin and
 * completed-quest counts to Firebase whenever they change. Init subscribes the handlers to static
 * event sources, and each handler maps one event to helper calls. The two static fields remember
 * the last reported values, so OnUserChanged only sends on an actual change.
 */
using System;
using System.Linq;
using core.unityAds;
using drataVio.core.serverEvent;
using drataVio.models;
using Random = UnityEngine.Random;


namespace drataVio.core
{
    public static class TrackingEvents
    {
        /// <summary>
        /// -1 marks that nothing has been reported yet, so the first User.Changed reports the
        /// current value.
        /// </summary>
        private static int _lastReportedCoins = -1;
        private static int _lastReportedQuestsReadyCount = -1;


        public static void Init()
        {
            // Each call adds the handlers again, so Init must run once or every event is reported
            // twice.
            FreeCoinEarnEvent.On += OnFreeCoinEarnEvent;
            PaymentCoinEarnEvent.On += OnPaymentCoinEarnEvent;
            GroupJoinedEvent.On += OnGroupJoinedEvent;
            AchievementEvent.On += OnAchievementEvent;
            RankUpEvent.On += OnRankUpEvent;
            PaidCentEvent.On += OnPaidCentEvent;
            MainLevelEvent.On += OnMainLevelEvent;

            User.Changed += OnUserChanged;
        }

        private static void OnFreeCoinEarnEvent(FreeCoinEarnEvent e)
        {
            FirebaseHelper.FireEarnVirtualCurrency(e.coin, "free", e.clazz);
            FacebookHelper.FireEarnVirtualCurrencyCoin(e.coin, "free", e.clazz);
        }

        private static void OnPaymentCoinEarnEvent(PaymentCoinEarnEvent e)
        {
            FirebaseHelper.FireEarnVirtualCurrency(e.coin, "payment", e.productID);
            FacebookHelper.FireEarnVirtualCurrencyCoin(e.coin, "payment", e.productID);
        }

        private static void OnGroupJoinedEvent(GroupJoinedEvent e)
        {
            FirebaseHelper.FireJoinGroup(Models.group.groupID);
            FacebookHelper.FireJoinGroup(Models.group.groupID);
        }

        private static void OnAchievementEvent(AchievementEvent e)
        {
            FirebaseHelper.FireUnlockAchievement(e.achievement.acvID);
            FacebookHelper.FireUnlockAchievement(e.achievement.acvID);
        }

        private static void OnRankUpEvent(RankUpEvent e)
        {
            FirebaseHelper.FireLevelUp(e.newRank);
            FacebookHelper.FireLevelUp(e.newRank);
        }

        private static void OnPaidCentEvent(PaidCentEvent e)
        {
            // A first purchase is the move from zero to a positive total. Going from 0 to 499
            // fires both calls, while 499 to 998 fires only FirePaidCent.
            if (e.previousPaidCent == 0 && e.paidCent > 0)
            {
                FirebaseHelper.FireFirstInAppPurchase();
            }
            // Paid cents go only to Firebase, not to Facebook.
            FirebaseHelper.FirePaidCent(e.paidCent);
        }

        private static void OnMainLevelEvent(MainLevelEvent e)
        {
            // Only reaching main level 2 is reported; other levels are ignored.
            if (e.level == 2)
            {
                FirebaseHelper.FireMainLevel2();
            }
        }

        private static void OnUserChanged()
        {
            if (Models.user.coin != _lastReportedCoins)
            {
                FirebaseHelper.FireCoins(Models.user.coin);
                _lastReportedCoins = Models.user.coin;
            }

            // Counts quests with completed set. If the count stays at 2 after an unrelated user
            // change, nothing is sent.
            int questsReadyCount = Models.user.quests.Count(e => e.completed);
            if (questsReadyCount != _lastReportedQuestsReadyCount)
            {
                FirebaseHelper.FireQuestsReady(questsReadyCount);
                _lastReportedQuestsReadyCount = questsReadyCount;
            }
        }
    }
}
