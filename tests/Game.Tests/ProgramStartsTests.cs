/*
 * Runs actions of the started game against the fixture's server and follows each answer into the
 * client. A newer user model replaces the held one and fires User.Changed. A server event reaches
 * the static RankUpEvent.On handler. An error answer calls the error callback and fills the app
 * dialog. A repeated GetUser is answered from SocketConnection's cache. Handlers added to static
 * events are removed in finally blocks, so later tests do not hear them.
 */
using System.Collections.Generic;
using System.Reflection;
using drataVio;
using drataVio.core;
using drataVio.core.actions;
using drataVio.core.caching;
using drataVio.core.serverEvent;
using drataVio.models;
using Xunit;

namespace Game.Tests
{
    // The started program's round trips with the server stand-in (see GameFixture).
    public class ProgramStartsTests : IClassFixture<GameFixture>
    {
        readonly GameFixture game;

        public ProgramStartsTests(GameFixture game) => this.game = game;

        [Fact]
        public void ActionBringsTheServersNewerModelAndFiresItsChangedEvent()
        {
            var served = game.Data("models.json")["user"];
            var old = Models.user;
            // Lowering the held version by one makes the served model exactly one newer, so the
            // update must apply.
            old.version = (int)served["version"] - 1; // the client holds an older user model than the server's
            var fired = 0;
            ChangeEventSource<User>.ChangeHandlerSimple onChanged = () => fired++;
            User.Changed += onChanged; // a loaded model is reported at once
            fired = 0;
            try
            {
                game.Run(new MarkBattlesRead());
                Assert.Equal(1, fired);
                // NotSame shows that the model object was replaced, not changed in place.
                Assert.NotSame(old, Models.user);
                Assert.Equal((int)served["version"], Models.user.version);
                Assert.Equal((string)served["name"], Models.user.name);
            }
            finally
            {
                User.Changed -= onChanged;
            }
        }

        [Fact]
        public void ServerEventOfAnActionReachesItsHandler()
        {
            var heard = new List<RankUpEvent>();
            RankUpEvent.OnRankUpEventEventDelegate onRankUp = heard.Add;
            RankUpEvent.On += onRankUp;
            try
            {
                game.Run(new ReportTutorialFinished()); // answered with a rankUpEvent (GameFixture.EventAction)
                Assert.Equal(2, Assert.Single(heard).newRank);
            }
            finally
            {
                RankUpEvent.On -= onRankUp;
            }
        }

        [Fact]
        public void ErrorFeedbackReachesTheErrorCallbackAndShowsItsMessage()
        {
            int succeeded = 0, failed = 0;
            // The first delegate counts successes, the second failures.
            new SendDevicePin(new ActionButton(), "nobody@example.com").Run(r => succeeded++, r => failed++);
            // The answer arrives after Run returns, so the test waits until either callback has
            // run.
            game.Until(() => succeeded + failed > 0, "sendDevicePin's answer");
            Assert.Equal((0, 1), (succeeded, failed));
            Assert.True(App.instance.dialog.gameObject.activeSelf);
            Assert.Equal((string)game.Data("actions/sendDevicePin.json")["msg"], App.instance.dialog.message.text);
        }

        [Fact]
        public void RepeatedGetIsAnsweredFromTheCacheAfterA304()
        {
            // the game's own cache (SocketConnection's)
            var connection = typeof(SocketConnection).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // _instance and _cache are private, so reflection reaches the connection's own cache
            // to read its entries.
            var cache = (SocketHttpCacheInterface)typeof(SocketConnection).GetField("_cache", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(connection);
            var first = game.Run(new GetUser(7));
            // The entry can appear after the answer is handed back, so the test waits for it
            // before reading it.
            game.Until(() => cache.TryGetCacheEntity(new GetUser(7)) != null, "the answer to be cached");
            var entry = cache.TryGetCacheEntity(new GetUser(7));
            var again = new GetUser(7);
            var second = game.Run(again);
            // The second request carries the cached etag in if-none-match, which lets the server
            // answer 304 Not Modified instead of resending the user.
            Assert.Equal(entry.etag, again.GetHeaders()["if-none-match"]);
            Assert.Same(entry, cache.TryGetCacheEntity(again)); // a 200 would have replaced the entry
            Assert.Equal(first.user.name, second.user.name);
        }
    }
}
