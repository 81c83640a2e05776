/*
 * Feeds each server event to the game. The fixture answers markNewsRead with an events array, and
 * MarkNewsRead is run. Then the effect is checked: for a Type, a component of it becomes active;
 * for a string, the text appears in the output WithoutErrors returns or in the global chat
 * history. Cases that need model state put a modelsEvent ahead of the event. Its patched models
 * carry ever-higher versions. Afterwards the served models are sent again with still higher
 * versions, the answer is reset, and shown popups are destroyed, so the next case starts clean.
 */
using System;
using System.Collections;
using System.Linq;
using drataVio;
using drataVio.core.actions;
using drataVio.models.chat;
using drataVio.models.types.Chat;
using Newtonsoft.Json.Linq;
using prefabs;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    // The server's events in the started program (see GameFixture): each, in an action's answer, reaches its handler.
    public class ServerEventsTests : IClassFixture<GameFixture>
    {
        /// <summary>
        /// Every event travels in the answer to this action, which each case sets and then resets
        /// in its finally block.
        /// </summary>
        const string Action = "markNewsRead";
        /// <summary>
        /// Profile fields of the second player, spliced into several events below.
        /// </summary>
        const string User = "'userID':2,'name':'Rival','image':'1.2.3.0.0.0.4.0.0.100','rank':2";
        // a transport under way, which the police events presuppose
        const string Transport = "{'map':{'transports':{'amber':{'outpostID':1,'wareType':'amber','status':'active','dtStart':'2020-01-01T00:00:00Z','dtEnd':'2099-01-01T00:00:00Z','amount':500}}}}";
        /// <summary>
        /// Static, so the numbers keep rising across all cases in the process; it is incremented
        /// before each use, so the first model sent gets 1001, the next 1002.
        /// </summary>
        static int version = 1000;
        readonly GameFixture game;

        public ServerEventsTests(GameFixture game) => this.game = game;

        /// <summary>
        /// effect is either a Type whose component must become active or a string to be found in
        /// output or chat; the optional third value is a models patch keyed by model name.
        /// </summary>
        [Theory]
        // the feedbacks the FeedbackController shows one at a time, and the fullscreen pages it opens
        [InlineData("{'$type':'outpostAssignedEvent','wareType':'amber','outpostID':1}", typeof(drataVio.tutorial.OutpostAssignedFeedback))]
        [InlineData("{'$type':'clearMapEvent','townMapStats':{'iteration':1,'killed':10,'lost':2,'ops':5,'duration':3600,'rewards':{'money':1000},'rankPoints':10}}", typeof(SectorLiberation))]
        [InlineData("{'$type':'groupWarEndEvent','groupWar':{'warID':1,'dtStart':'2020-01-01T00:00:00Z','dtEnd':'2020-01-02T00:00:00Z','winner':1,'opponent':{'groupID':2,'name':'Rivals','tag':'RIV','image':'1.1.1','bossName':'Rival','numMembers':1},"
            + "'hofPoints':10,'opponentHofPoints':5,'points':100,'opponentPoints':50,'members':[{'profile':{'userID':1,'name':'Tester','image':'1.2.3.0.0.0.4.0.0.100','rank':1},'points':100,'killed':5,'ops':3}],'opponentMembers':[{'profile':{" + User + "},'points':50,'killed':2,'ops':1}]}}",
            typeof(prefabs.group.GroupWarOverviewPageController), "{'group':{'groupID':1,'name':'Testers','tag':'TST','image':'1.2.3','bossName':'Tester','numMembers':1}}")]
        [InlineData("{'$type':'achievementEvent','achievement':{'acvID':1,'stage':1}}", typeof(AchievementFeedback))]
        [InlineData("{'$type':'rankUpEvent','newRank':2}", typeof(RankUpFeedback))]
        [InlineData("{'$type':'questEvent','quest':{'questID':1,'dtEnd':null,'isNew':true,'objectives':[{'objectiveID':1,'clientType':'','progress':0,'required':1}]}}", typeof(QuestFeedback))]
        [InlineData("{'$type':'questDailyEvent','quest':{'questID':2,'dtEnd':'2099-01-01T00:00:00Z','isNew':true,'objectives':[{'objectiveID':2,'clientType':'','progress':0,'required':1}]}}", typeof(QuestDailyFeedback))]
        [InlineData("{'$type':'battleStartEvent','battleStart':{'battleID':7,'dtEnd':'2099-01-01T00:00:00Z'}}", typeof(UnderAttackFeedback))]
        [InlineData("{'$type':'battleReportEvent','battle':{'battleID':8,'sectorID':0,'winner':'defender','revengeID':0,'attacker':{'$type':'user'," + User + "},'defender':{'$type':'user','userID':1,'name':'Tester','image':'1.2.3.0.0.0.4.0.0.100','rank':1},"
            + "'battle':{'attacker':{'startUnits':{'trooper':5},'endUnits':{'trooper':3},'boosters':[],'positions':{'trooper':0},'skin':'','medEvac':0,'loot':{'money':100},'rankPoints':10},"
            + "'defender':{'startUnits':{'trooper':5},'endUnits':{'trooper':3},'boosters':[],'positions':{'trooper':0},'skin':'','medEvac':0,'loot':{'money':100},'rankPoints':10},'turns':[]},'dtStart':'2020-01-01T00:00:00Z','dtEnd':'2020-01-01T00:01:00Z','lootDoubled':false}}", typeof(BattleReportFeedback))]
        [InlineData("{'$type':'hasBeenAttackedEvent'}", typeof(MessageFeedback))]
        [InlineData("{'$type':'groupJoinedEvent','tag':'TST','name':'Testers'}", typeof(MessageFeedback))]
        [InlineData("{'$type':'deleteGroupEvent','tag':'TST','name':'Testers'}", typeof(MessageFeedback))]
        [InlineData("{'$type':'dismissedFromGroupEvent','tag':'TST','name':'Testers'}", typeof(MessageFeedback))]
        [InlineData("{'$type':'groupRankChangedEvent','changeType':'promote'}", typeof(MessageFeedback))]
        [InlineData("{'$type':'groupWarAssignmentFailed'}", typeof(MessageFeedback))]
        [InlineData("{'$type':'transportRazziaEvent','wareType':'amber','amount':500}", typeof(RazziaFeedback), Transport)]
        [InlineData("{'$type':'transportPatrolEvent','wareType':'amber','amount':500}", typeof(PatrolFeedback), Transport)]
        [InlineData("{'$type':'unlockUnitEvent','unitType':'support'}", typeof(UnlockUnitFeedback))]
        [InlineData("{'$type':'easterTokenEvent','easterEggs':3}", typeof(EasterTokenFeedback), "{'user':{'easterEvent':{'eggs':3,'eggsNeeded':10}}}")]
        [InlineData("{'$type':'easterRewardEvent','clazz':'coins','type':'coin','num':10}", typeof(EasterRewardFeedback))]
        [InlineData("{'$type':'xmasTokenEvent','xmasStars':3}", typeof(XmasTokenFeedback), "{'user':{'xmasEvent':{'stars':3,'starsNeeded':10}}}")]
        [InlineData("{'$type':'xmasRewardEvent','clazz':'coins','type':'coin','num':10}", typeof(XmasRewardFeedback))]
        [InlineData("{'$type':'halloweenTokenEvent','halloweenBat':1,'halloweenPumpkin':2,'halloweenSpider':3}", typeof(HalloweenTokenFeedback))]
        [InlineData("{'$type':'halloweenRewardEvent','clazz':'coins','type':'coin','num':10}", typeof(HalloweenRewardFeedback))]
        [InlineData("{'$type':'userHofEvent','place':1,'coins':100,'messageID':'hof.user.first'}", typeof(UserHofFeedback))]
        [InlineData("{'$type':'groupHofEvent','place':2,'coins':50,'messageID':'hof.group.second'}", typeof(GroupHofFeedback))]
        [InlineData("{'$type':'happeningStartEvent','type':'battle','dtEnd':'2099-01-01T00:00:00Z'}", typeof(HappeningStartFeedback))]
        [InlineData("{'$type':'happeningEndEvent','type':'battle','winner':{'$type':'user'," + User + "},'winnerScore':900}", typeof(HappeningEndFeedback))]
        [InlineData("{'$type':'happeningWinEvent','type':'battle','pos':3,'coins':25,'score':150}", typeof(HappeningWinFeedback))]
        [InlineData("{'$type':'durationItemExpiredEvent','type':'production','dtEnd':'2020-01-01T00:00:00Z'}", typeof(DurationItemExpiredFeedback))]
        [InlineData("{'$type':'challengeRankUpEvent','newRank':10}", typeof(ChallengeRankUpFeedback))]
        [InlineData("{'$type':'unlockChallengeEvent'}", typeof(UnlockChallengeFeedback))]
        [InlineData("{'$type':'outpostRobberyEvent','wareType':'amber','dtEnd':'2099-01-01T00:00:00Z'}", typeof(OutpostRobberyFeedback))]
        [InlineData("{'$type':'outpostRobbedEvent','wareType':'amber','amount':1000}", typeof(OutpostRobbedFeedback))]
        [InlineData("{'$type':'transportBlockEvent','wareType':'amber'}", typeof(TransportBlockFeedback))]
        [InlineData("{'$type':'newFacebookFriendEvent','profile':{" + User + "},'portalUserID':'100000000000001','firstName':'Jane','lastName':'Doe'}", typeof(NewFacebookFriendFeedback))]
        // App's review popup
        [InlineData("{'$type':'askForReviewEvent'}", typeof(ReviewPopup))]
        // the chat's history, the analytics the tracking writes
        [InlineData("{'$type':'chatMessageEvent','message':{'chatType':'global','messageID':1,'dt':'2020-01-01T00:00:00Z','message':'Hello from Rival','writer':{'$type':'user'," + User + "}}}", "Hello from Rival")]
        [InlineData("{'$type':'freeCoinEarnEvent','topic':'video','clazz':'video','type':'coins','subtype':'','coin':3}", "value=3, item_name=free, item_variant=video")]
        [InlineData("{'$type':'paymentCoinEarnEvent','cartID':2,'productID':'com.example.game.payment.50','paidCent':5000,'coin':50}", "value=50, item_name=payment, item_variant=com.example.game.payment.50")]
        [InlineData("{'$type':'paidCentEvent','paidCent':1000,'previousPaidCent':0}", "SetUserProperty paidCent=1000")]
        [InlineData("{'$type':'mainLevelEvent','level':2}", "LogEvent Main_Level_2")]
        // left out, no effect here: partnerPixelEvent (no handler), requestIfaEvent (no advertising ID on this platform),
        // requestCampaignTokenEvent and requestStoreReferrerEvent (nothing off iOS, Android and WebGL)
        public void EventReachesItsHandler(string json, object effect, string models = null)
        {
            // a modelsEvent with the served models that models names, patched by it or as served, newer than the client's
            JObject ModelsEvent(bool patched)
            {
                var modelsEvent = new JObject { ["$type"] = "modelsEvent" };
                // Each property of the models string names a model in models.json and holds its
                // patch; for example, the Transport patch yields one entry, map, holding the
                // active amber transport.
                foreach (var (name, patch) in JObject.Parse(models))
                {
                    var model = (JObject)game.Data("models.json")[name];
                    // Merge adds or overwrites the patch's values in the served model; unpatched,
                    // the model goes out as served.
                    if (patched) model.Merge(patch);
                    model["version"] = ++version;
                    modelsEvent[name] = model;
                }
                return modelsEvent;
            }

            Clear(null); // what earlier tests left queued
            var events = new JArray(JObject.Parse(json));
            // AddFirst places the modelsEvent before the event in the array, so the models the
            // event needs come first.
            if (models != null) events.AddFirst(ModelsEvent(true));
            game.Answer(Action, new JObject { ["events"] = events });
            try
            {
                var output = game.WithoutErrors(() =>
                {
                    game.Run(new MarkNewsRead());
                    // A popup can show some time after the action's answer, so a Type effect is
                    // waited for, with 10 as the limit passed to Until.
                    if (effect is Type type) game.Until(() => GameFixture.Active(type).Length > 0, type.Name + " to show", 10);
                });
                // Chat and GetChannelMessages are internal, so reflection loads the type by name
                // and calls the static method for the global channel.
                var chat = (IEnumerable)typeof(App).Assembly.GetType("drataVio.models.chat.Chat", true).GetMethod("GetChannelMessages") // internal
                    .Invoke(null, new object[] { Channel.global, -1 });
                // Joining output and chat messages lets a string effect match either: the
                // analytics cases in the output, the chat case in the history.
                if (effect is string text) Assert.Contains(text, output + string.Join("\n", chat.Cast<Message>().Select(m => m.message)));
            }
            finally
            {
                // With models, the answer resends the unpatched models with newer versions so the
                // patch is undone on the client; without them, the answer is reset to null.
                game.Answer(Action, models == null ? null : new JObject { ["events"] = new JArray(ModelsEvent(false)) });
                if (models != null) game.Run(new MarkNewsRead()); // the served models again
                game.Answer(Action, null);
                // For string effects, effect as Type is null, so Clear only ends the feedbacks.
                Clear(effect as Type);
            }
        }

        // The game's own ways on (GameFixture.EndFeedbacks), then a popup closed.
        void Clear(Type shown)
        {
            game.EndFeedbacks();
            // The GameObject of every remaining active component of the shown type is destroyed.
            if (shown != null) foreach (var left in GameFixture.Active(shown)) Object.Destroy(((UnityEngine.Component)left).gameObject);
            // Object.Destroy takes effect at the end of the frame, so this waits until none is
            // active; with shown null it returns at once.
            game.Until(() => shown == null || GameFixture.Active(shown).Length == 0, "the popup to close", 10);
        }
    }
}
