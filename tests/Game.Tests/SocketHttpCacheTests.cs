/*
 * Stores two cached GetUser responses, one expiring in an hour and one an hour ago, and waits
 * until both can be read back. It then checks that the fresh entry keeps its status and expiry
 * while the stale one is still held but already expired. Last, it checks that a cache service
 * obtained anew still returns the fresh entry and no longer the stale one.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using drataVio.core;
using drataVio.core.actions;
using drataVio.core.caching;
using Newtonsoft.Json;
using Xunit;

namespace Game.Tests
{
    public class SocketHttpCacheTests
    {
        /// <summary>
        /// Builds an empty 200 response whose only header, expires, is the given RFC 1123 ("R"
        /// format) date, and stores it under the action together with its JSON text.
        /// </summary>
        static void Store(SocketHttpCacheInterface cache, GetUser action, string expires)
        {
            // as SocketConnection.OnHttpResponse stores a response with the packet it came in
            var response = new SocketConnection.HttpSocketResponse { statusCode = 200, response = new byte[0],
                headers = new Dictionary<string, string> { ["expires"] = expires } };
            cache.Store(action, response, JsonConvert.SerializeObject(response));
        }

        [Fact]
        public void StoredEntryIsServedUntilItExpires()
        {
            var cache = Assert.IsType<SocketHttpCache>(SocketHttpCache.GetCacheService());
            GetUser fresh = new GetUser(9001), stale = new GetUser(9002); // users no job asks for
            Store(cache, fresh, DateTime.UtcNow.AddHours(1).ToString("R"));
            Store(cache, stale, DateTime.UtcNow.AddHours(-1).ToString("R"));
            // The loop waits until both entries can be read, for at most 100 tries 50 ms apart
            // (about 5 seconds); if one is still missing, the checks below fail on it.
            for (var i = 0; i < 100 && (cache.TryGetCacheEntity(fresh) == null || cache.TryGetCacheEntity(stale) == null); i++) Thread.Sleep(50);
            var entry = cache.TryGetCacheEntity(fresh);
            Assert.True(entry.expires > DateTime.UtcNow);
            Assert.Equal(200, entry.GetResponse().statusCode);
            // The running cache still returns the expired entry; only its expires time shows it is
            // stale.
            Assert.True(cache.TryGetCacheEntity(stale).expires < DateTime.UtcNow);
            var restarted = SocketHttpCache.GetCacheService(); // the next start drops what has expired
            Assert.NotNull(restarted.TryGetCacheEntity(fresh));
            Assert.Null(restarted.TryGetCacheEntity(stale));
        }
    }
}
