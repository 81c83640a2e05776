using System.Linq;
using Newtonsoft.Json.Linq;
using prefabs.rankings;
using Xunit;

namespace Game.Tests
{
    // Jobs of the rankings, the medals, the messages and the shop in the started program (see GameFixture), done as the
    // player does them with the scene's controls: each shows what the server answered.
    public class RankingsShopJobsTests : IClassFixture<GameFixture>
    {
        readonly GameFixture game;

        public RankingsShopJobsTests(GameFixture game) => this.game = game;

        // A rankings tab shows its list: groups (the server answering with group entries) and the halls of fame.
        [Theory]
        [InlineData("call Navigation.OnNavClick 3", "getRanking", "groupRank", "group", "#founder: ")]
        [InlineData("call Navigation.OnNavClick 4; call HofPage.OnShowDetailsClick", "getRankingHof", "userRank", "hof", "#profile.noGroup")]
        [InlineData("call Navigation.OnNavClick 5; call HofPage.OnShowDetailsClick", "getRankingHof", "groupRank", "groupHof", "#founder: ")]
        public void RankingTabShowsItsList(string steps, string action, string rank, string ranking, string middle)
        {
            game.BackToTown(); // after a failed case
            var data = game.Data("actions/" + action + ".json");
            game.Answer(action, JObject.Parse(data.ToString().Replace("userRank", rank)));
            try
            {
                game.WithoutErrors(() => game.Steps("call HudMainMenu.OnShowRankingsClick; " + steps));
            }
            finally
            {
                game.Answer(action, data);
            }
            Assert.Equal("#ranking." + ranking, ((RankingPageController)GameFixture.Active(typeof(RankingPageController))[0]).titleText.text);
            var entries = GameFixture.Active(typeof(RankingEntry)).Cast<RankingEntry>().ToArray();
            Assert.Equal(new[] { "Rival", "Tester" }, entries.Select(e => e.profile.top.text));
            Assert.All(entries, e => Assert.Equal(middle, e.profile.middle.text));
            game.BackToTown();
        }
    }
}
