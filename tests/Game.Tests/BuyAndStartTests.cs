/*
 * Pushes small constants, town and trade-price models through ChangeEventSource, then checks the
 * coin price of the build time left and of wares the town lacks.
 */
using System.Collections.Generic;
using drataVio;
using drataVio.core;
using drataVio.models;
using drataVio.models.types;
using Xunit;

namespace Game.Tests
{
    public class BuyAndStartTests
    {
        [Fact]
        public void CoinsPriceMissingTimeMoneyAndTradeWares()
        {
            // a video pays 5 coins or 600 s: 1 coin per 120 s; the town makes 3600 money an hour
            ChangeEventSource<Constants>.MaybeUpdate(new Constants { version = 0, game = new Constants.Game { videoRewardCoins = 5, videoRewardConstructionTime = 600 } });
            ChangeEventSource<Town>.MaybeUpdate(new Town { version = 0, wares = new Ware(100, 1, 0, 0, 0), maxWares = new Ware(5000, 100, 100, 100, 100), maxProduction = new Dictionary<string, double> { ["money"] = 3600 } });
            ChangeEventSource<All>.MaybeUpdate(new All { version = 0, tradePrices = new Dictionary<string, double> { ["amber"] = 100, ["cloth"] = 1, ["iron"] = 1, ["silver"] = 1 } });
            // 1200 s left at 120 s per coin gives 10; the ended entry below gives 0, not a
            // negative count.
            Assert.Equal(10, new Town.NextEntry { dtEnd = App.ServerNow.AddSeconds(1200) }.GetCompletionCoins());
            Assert.Equal(0, new Town.NextEntry { dtEnd = App.ServerNow.AddSeconds(-5) }.GetCompletionCoins());
            // The town already holds exactly this cost, so nothing is missing and it costs no
            // coins.
            Assert.Equal(0, BuyAndStart.GetCoinsForCost(new Ware(100, 1, 0, 0, 0)));
            // 1000 s at 120 s per coin is 8.33, and the expected 9 means a part coin counts as a
            // whole one.
            Assert.Equal(9, BuyAndStart.GetCoinsForCost(new Ware(1000, 2, 0, 0, 0))); // 900 money + 1 amber * 100 = 1000 s
        }
    }
}
