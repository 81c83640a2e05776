using System;
using drataVio.models;
using drataVio.models.types;

namespace drataVio.core
{
    public static class BuyAndStart
    {
        // a rewarded video pays either videoRewardCoins or videoRewardConstructionTime seconds: the game's rate of coins for time
        public static int GetCoinsForTime(double seconds)
        {
            if (seconds <= 0) return 0;
            var game = Models.con.game;
            if (game.videoRewardConstructionTime <= 0) throw new InvalidOperationException("videoRewardConstructionTime = " + game.videoRewardConstructionTime);
            // With 10 coins per 600 seconds, 90 seconds costs ceil(1.5) = 2 coins.
            return (int) Math.Ceiling(seconds * game.videoRewardCoins / game.videoRewardConstructionTime);
        }

        // coins for what the town lacks of that money
        public static int GetCoinsForMoney(int money) => CoinsForMoney(money - Models.town.wares.money);

        // money is priced as the time the town needs to produce it
        private static int CoinsForMoney(int money)
        {
            if (money <= 0) return 0;
            var perHour = GetMoneyPerHour();
            if (perHour <= 0) throw new InvalidOperationException("money per hour = " + perHour);
            // 500 money at 1000 per hour is 1800 seconds of production.
            return GetCoinsForTime(money / perHour * 3600);
        }

        // coins for what the town lacks of the cost; trade wares count at their trade price in money
        public static int GetCoinsForCost(Ware cost)
        {
            var wares = Models.town.wares;
            double money = Math.Max(0, cost.money - wares.money);
            // Only the ILLEGAL ware types are converted to money; other wares in the cost are
            // ignored.
            foreach (var type in WareTypes.ILLEGAL)
            {
                var missing = cost[type] - wares[type];
                if (missing > 0) money += missing * Models.all.tradePrices[type];
            }
            return CoinsForMoney((int) Math.Ceiling(money));
        }

        public static double GetMoneyPerHour()
        {
            return Models.town.maxProduction["money"];
        }
    }
}
