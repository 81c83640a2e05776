/*
 * Holds the shared lookup table that turns the type names used in server payloads into client
 * classes, and the static signal raised when an action finishes. DEFAULT_MAPPINGS covers profile,
 * payment and server-event types. DEFAULT_BINDER wraps that table for every action built without
 * extra mappings. The generic action base extends the table with any extra mappings. SendEndEvent
 * raises OnEndAction, which is static, so its subscribers hear the end of every action, whatever
 * its result type.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using drataVio.core.caching;
using drataVio.core.serverEvent;
using drataVio.models;
using drataVio.models.payment;
using drataVio.models.profiles;

namespace drataVio.core.actions
{
    public abstract class AbstractAction
    {
        /// <summary>
        /// Binder.BindToType looks names up with the dictionary indexer, so a payload type name
        /// missing here throws KeyNotFoundException. A new server event type therefore needs an
        /// entry. A key need not match its class name: "groupWarAssignmentFailed" maps to
        /// GroupWarAssignmentFailedEvent. The AbstractAction&lt;T&gt; constructor copies these
        /// entries over any extra mappings, so a default entry wins on a shared key.
        /// </summary>
        public static readonly Dictionary<string, Type> DEFAULT_MAPPINGS = new Dictionary<string, Type>
        {
            {"user", typeof (UserProfile)},
            {"userProfile", typeof (UserProfileable)},
            {"group", typeof (GroupProfile)},
            {"npc", typeof (NpcProfile)},
            {"admin", typeof (AdminProfile)},
            {"paymentProduct", typeof(PaymentProductModel)},
            {"paymentProductCollection", typeof(PaymentProductCollectionModel)},
            {"paymentProductWithBags", typeof(PaymentProductWithBagsModel)},
            {"paymentOffer", typeof(Payment.Offer)},
            {"paymentProductOffer", typeof(Payment.ProductOffer)},
            {"paymentHolidayOffer", typeof(Payment.HolidayOffer)},
            {"paymentVideoOffer", typeof(Payment.VideoOffer)},

            // EVENTS
            { "outpostAssignedEvent", typeof(OutpostAssignedEvent) },
            { "clearMapEvent", typeof(ClearMapEvent) },
            { "groupWarEndEvent", typeof(GroupWarEndEvent) },
            { "achievementEvent", typeof(AchievementEvent) },
            { "rankUpEvent", typeof(RankUpEvent) },
            { "questEvent", typeof(QuestEvent) },
            { "questDailyEvent", typeof(QuestDailyEvent) },
            { "battleStartEvent", typeof(BattleStartEvent) },
            { "battleReportEvent", typeof(BattleReportEvent) },
            { "hasBeenAttackedEvent", typeof(HasBeenAttackedEvent) },
            { "groupJoinedEvent", typeof(GroupJoinedEvent) },
            { "deleteGroupEvent", typeof(DeleteGroupEvent) },
            { "dismissedFromGroupEvent", typeof(DismissedFromGroupEvent) },
            { "transportRazziaEvent", typeof(TransportRazziaEvent) },
            { "transportPatrolEvent", typeof(TransportPatrolEvent) },
            { "unlockUnitEvent", typeof(UnlockUnitEvent)},
            { "groupRankChangedEvent", typeof(GroupRankChangedEvent) },
            { "easterTokenEvent", typeof(EasterTokenEvent) },
            { "easterRewardEvent", typeof(EasterRewardEvent) },
            { "xmasTokenEvent", typeof(XmasTokenEvent) },
            { "xmasRewardEvent", typeof(XmasRewardEvent) },
            { "halloweenTokenEvent", typeof(HalloweenTokenEvent)},
            { "halloweenRewardEvent", typeof(HalloweenRewardEvent)},
            { "chatMessageEvent", typeof(ChatMessageEvent)},
            { "modelsEvent", typeof(ModelsEvent)},
            { "userHofEvent", typeof(UserHofEvent)},
            { "groupHofEvent", typeof(GroupHofEvent)},
            { "happeningStartEvent", typeof(HappeningStartEvent)},
            { "happeningEndEvent", typeof(HappeningEndEvent)},
            { "happeningWinEvent", typeof(HappeningWinEvent)},
            { "durationItemExpiredEvent", typeof(DurationItemExpiredEvent)},
            { "challengeRankUpEvent", typeof(ChallengeRankUpEvent)},
            { "unlockChallengeEvent", typeof(UnlockChallengeEvent)},
            { "outpostRobberyEvent", typeof(OutpostRobberyEvent)},
            { "outpostRobbedEvent", typeof(OutpostRobbedEvent)},
            { "transportBlockEvent", typeof(TransportBlockEvent)},
            { "freeCoinEarnEvent", typeof(FreeCoinEarnEvent)},
            { "paymentCoinEarnEvent", typeof(PaymentCoinEarnEvent)},
            { "askForReviewEvent", typeof(AskForReviewEvent)},
            { "partnerPixelEvent", typeof(PartnerPixelEvent) },
            { "groupWarAssignmentFailed", typeof(GroupWarAssignmentFailedEvent)},
            { "requestIfaEvent", typeof(RequestIfaEvent)},
            { "requestCampaignTokenEvent", typeof(RequestCampaignTokenEvent)},
            { "newFacebookFriendEvent", typeof(NewFacebookFriendEvent)},
            { "paidCentEvent", typeof(PaidCentEvent) },
            { "mainLevelEvent", typeof(MainLevelEvent) },
            { "requestStoreReferrerEvent", typeof(RequestStoreReferrerEvent)},
        };

        /// <summary>
        /// A single Binder instance is shared by every action that passes no additional mappings.
        /// </summary>
        protected static readonly SerializationBinder DEFAULT_BINDER = new Binder(DEFAULT_MAPPINGS);

        /// <summary>
        /// The event is static, so a handler added once receives every action's completion.
        /// AbstractAction&lt;T&gt; raises it only after its OnSuccess or OnError handling. HTTP
        /// errors and JSON errors do not raise it.
        /// </summary>
        public static event Action OnEndAction;

        protected void SendEndEvent()
        {
            // An event with no handlers is null, and invoking it would throw
            // NullReferenceException.
            if (OnEndAction != null) OnEndAction();
        }
    }
}
