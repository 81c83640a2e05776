using System.Linq;
using Newtonsoft.Json.Linq;
using prefabs.profile;
using prefabs.rankings;
using prefabs.shop;
using prefabs.shop.item;
using UnityEngine;
using UnityEngine.UI;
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
            // The served answer for this action, restored after the steps.
            var data = game.Data("actions/" + action + ".json");
            // Every "userRank" in the served text becomes the tab's rank type, so the same entries
            // arrive as group or user ranks.
            game.Answer(action, JObject.Parse(data.ToString().Replace("userRank", rank)));
            try
            {
                game.WithoutErrors(() => game.Steps("call HudMainMenu.OnShowRankingsClick; " + steps));
            }
            finally
            {
                // Restored in finally so later tests see the served answer even when a step fails.
                game.Answer(action, data);
            }
            // The title key names the list the tab loaded.
            Assert.Equal("#ranking." + ranking, ((RankingPageController)GameFixture.Active(typeof(RankingPageController))[0]).titleText.text);
            var entries = GameFixture.Active(typeof(RankingEntry)).Cast<RankingEntry>().ToArray();
            // Entries are listed in the server's order.
            Assert.Equal(new[] { "Rival", "Tester" }, entries.Select(e => e.profile.top.text));
            // All entries share the middle text of their kind: a founder label for groups, the
            // no-group key for users.
            Assert.All(entries, e => Assert.Equal(middle, e.profile.middle.text));
            game.BackToTown();
        }

        // My range shows the user among the players around the user, in the server's order.
        [Fact]
        public void MyRangeShowsThePlayersAroundTheUser()
        {
            game.BackToTown(); // after a failed case
            game.WithoutErrors(() => game.Steps("call HudMainMenu.OnShowRankingsClick; call Navigation.OnNavClick 0"));
            var range = ((RankingPageController)GameFixture.Active(typeof(RankingPageController))[0]).details.myRange;
            // Only active children that are MyRangeEntry count; inactive or other children are
            // skipped.
            var shown = range.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.GetComponent<MyRangeEntry>()).Where(e => e != null);
            // Only other players' entries have a name field; the user's own entry shows as "me".
            Assert.Equal(new[] { "1 Rival", "2 me", "3 Rookie" }, shown.Select(e => e.position.text + " " + (e is MyRangeOther o ? o.entryname.text : "me")));
            game.BackToTown();
        }

        // The medals page shows the medals of the regions the user has passed (below the user's iteration) unlocked, the others locked.
        [Fact]
        public void MedalsShowLockedAndUnlocked()
        {
            game.BackToTown(); // after a failed case
            game.WithoutErrors(() => game.Steps("call HudAvatar.OnClick; call MyProfilePageController.OnShowMedalsClick"));
            var iteration = (int)game.Data("models.json")["user"]["iteration"];
            var medals = GameFixture.Active(typeof(Medal)).Cast<Medal>().ToArray();
            // All 21 medals show, locked or not.
            Assert.Equal(21, medals.Length);
            // A medal with an ID below the user's iteration is unlocked (alpha 1); the others are
            // locked (alpha 0.25). With iteration 3, medals 0 to 2 are unlocked.
            Assert.All(medals, m => Assert.Equal(m.medalID < iteration ? 1 : 0.25f, m.GetComponent<CanvasGroup>().alpha));
            game.BackToTown();
        }

        // A new message: to a recipient the server suggests, it is sent; with none, the form says so and sends nothing.
        [Fact]
        public void MessageGoesToASuggestedRecipient()
        {
            game.BackToTown(); // after a failed case
            // Both counts are taken before the steps, so the check only needs them to grow.
            var (suggestions, sent) = (game.Received("getSuggestions"), game.Received("sendMessage"));
            game.WithoutErrors(() => game.Steps("call HudMainMenu.OnShowMessagingClick; set MessageForm.searchInput Ri; call MessageForm.OnStartSearchClick; "
                + "call RecipientItem.Select; set MessageForm.message Hello; call MessageForm.OnSendMessageClick"));
            // The search asked the server for suggestions, and the message was sent after a
            // suggested recipient was picked.
            Assert.True(game.Received("getSuggestions") > suggestions && game.Received("sendMessage") > sent);
            game.BackToTown();
        }

        [Fact]
        public void MessageWithoutRecipientSaysSo()
        {
            game.BackToTown(); // after a failed case
            var sent = game.Received("sendMessage");
            game.WithoutErrors(() => game.Steps("call HudMainMenu.OnShowMessagingClick; set MessageForm.message Hello; call MessageForm.OnSendMessageClick"));
            // With no recipient chosen, the form shows this dialog instead of sending.
            Assert.Equal("#message.compose.noRecipient", ((Dialog)game.Find(typeof(Dialog), 0)).message.text);
            // Nothing was sent.
            Assert.Equal(sent, game.Received("sendMessage"));
            // Closes the dialog before going back to town.
            game.Steps("set Dialog.btn1 click");
            game.BackToTown();
        }

        // The shop's detail view shows only the texts of the item its page chose, not those of the page before; only that item
        // is highlighted.
        [Theory]
        [InlineData("premium", "skins", "+10% -- -- #buy")]
        [InlineData("skins", "decorations", "#buy")]
        public void ShopDetailShowsTheChosenItem(string before, string page, string texts)
        {
            game.BackToTown(); // after a failed case
            // Showing the page before first lets the test see whether its texts stay in the detail
            // view.
            game.WithoutErrors(() => game.Steps("call HudSteady.OnShopClick; call Shop.ShowPage " + before + "; call Shop.ShowPage " + page));
            var detail = (ItemDetailView)GameFixture.Active(typeof(ItemDetailView))[0];
            // Empty texts are dropped and the rest joined by single spaces, in child order.
            var shown = string.Join(" ", detail.GetComponentsInChildren<Text>().Select(t => t.text).Where(t => t != ""));
            // P0 follows the current culture, which may write 0.1 as "10 %" or "10%"; it is
            // normalized to "10%".
            Assert.Equal(texts, shown.Replace(0.1.ToString("P0"), "10%")); // the skin's +10 % as the culture writes it
            // Exactly one shop item is highlighted.
            Assert.Single(GameFixture.Active(typeof(AShopItem)), i => ((AShopItem)i).highlightImage.gameObject.activeSelf);
            game.BackToTown();
        }

        // A coin item's loading overlay shows once it is bought, not before; its indicator stays hidden.
        [Fact]
        public void CoinItemLoadsOnceBought()
        {
            game.BackToTown(); // after a failed case
            game.WithoutErrors(() => game.Steps("call HudSteady.OnShopClick; call Shop.ShowPage coins"));
            var item = (ShopItemCoins)game.Find(typeof(ShopItemCoins), 0);
            // Before buying, the overlay is hidden.
            Assert.False(item.loading.gameObject.activeSelf);
            game.WithoutErrors(() => game.Steps("call ShopItemCoins.Action"));
            Assert.True(item.loading.gameObject.activeSelf);
            // The overlay shows, but its loading indicator stays hidden.
            Assert.False(item.loadingIndicator.activeSelf);
            game.BackToTown();
        }
    }
}
