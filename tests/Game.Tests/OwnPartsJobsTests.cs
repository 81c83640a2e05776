/*
 * Drives the running game through GameFixture's step scripts, then checks what each job leaves
 * behind. The checks read the text dump of the scene hierarchy, the fixture's counts of received
 * actions, the loaded models and the active components. Every test returns to the town first and
 * last, so a failing case does not leave a page open for the next test sharing the class fixture.
 */
using System.Linq;
using System.Text.RegularExpressions;
using drataVio.models;
using prefabs;
using prefabs.group;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Jobs of the started program (see GameFixture) that rest on each list entry, subpage and battle HUD holding its own
    // parts, on an action's answer carrying the models it changed, and on the back key: each shows its result on the screen.
    public class OwnPartsJobsTests : IClassFixture<GameFixture>
    {
        /// <summary>
        /// xUnit gives every test of the class this one fixture instance, so the game, its scene
        /// and its models persist from test to test.
        /// </summary>
        readonly GameFixture game;

        public OwnPartsJobsTests(GameFixture game) => this.game = game;

        /// <summary>
        /// Each case pairs a semicolon-separated step script with expected lines, split on '|',
        /// that must each occur in the dump; for example, the rankings case expects players at
        /// preview positions 0, 1 and 2, and the news case splits into the image clone and the
        /// formatted text.
        /// </summary>
        [Theory]
        [InlineData("call HudSidebar.OnGroupClick; call GroupPageController.ShowSearch; set GroupSearchPage.searchInput Clan; call GroupSearchPage.OnStartSearchClick; set GroupListEntry.logo.button click",
            "GroupViewPageController/profileInfo/groupName \"[RIV] Clan Rivals\"")]
        [InlineData("call HudMainMenu.OnShowRankingsClick; set RankingEntry.logo.button click", "ProfilePageController/profileUser/usernameText \"Rival\"")]
        [InlineData("call HudMainMenu.OnShowRankingsClick; call RankingPageController.ShowHappening",
            "previewProfile0/player/top \"Rival\"|previewProfile1/player/top \"Runner\"|previewProfile2/player/top \"Tester\"")]
        [InlineData("call HudMainMenu.OnShowNewsClick",
            "NewsPageController/newsContent/imagePrefab(Clone)|<color=#ff0000>Red</color>and a list:  1. one <b>bold</b> entry\\n  2. two\\n")]
        [InlineData("call HudSidebar.OnOutpostClick; call NavItemGroup.OnNavItemClick Game/_content/fullscreen/OutpostsPageController/navigation/reports",
            "transportScroller/entryPrefab(Clone)/resultText \"#outpost.list.result.patrol\"")]
        public void JobShowsItsResult(string steps, string shown)
        {
            game.BackToTown(); // after a failed case
            game.WithoutErrors(() => game.Steps(steps));
            // The hierarchy is dumped once as text, and each expected line is searched as a
            // substring, so a match may come from anywhere in the scene.
            var screen = EngineLoop.DumpHierarchy();
            foreach (var line in shown.Split('|')) Assert.Contains(line, screen);
            game.BackToTown();
        }

        // Once: the group stays the user's (the stand-in's models change only by newer ones).
        [Fact]
        public void GroupIsCreatedOnceItHasAName()
        {
            game.BackToTown();
            game.WithoutErrors(() =>
            {
                game.Steps("call HudSidebar.OnGroupClick");
                // Index 0 takes the first active GroupPageController; its createButton is handed
                // to its navigation as the clicked item.
                var page = (GroupPageController)game.Find(typeof(GroupPageController), 0);
                page.navigation.OnNavItemClick(page.createButton); // its tab pressed
                game.Steps("call GroupCreatePage.OnSubmitClick");
            });
            Assert.Contains("App/dialog/message \"#group.create.nameLengthError\"", EngineLoop.DumpHierarchy());
            // The count is taken after the rejected submit, so the later +1 shows that only the
            // second submit sent createGroup.
            var before = game.Received("createGroup");
            string logo = null;
            game.WithoutErrors(() =>
            {
                game.Steps("set Dialog.btn1 click; set GroupEditForm.nameInput Clan Of Tests; set GroupEditForm.tagInput CoT; call GroupCreatePage.OnRandomLogoClick");
                // The random logo is read back from the editor so the expected request can hold
                // its exact image string.
                logo = ((GroupCreatePage)game.Find(typeof(GroupCreatePage), 0)).logoEditor.GetCurrentImage();
                game.Steps("call GroupCreatePage.OnSubmitClick");
            });
            // Received takes a pattern here: each lookahead requires name, tag or image anywhere
            // after createGroup in the same message, in any order, and Regex.Escape keeps the
            // logo's characters literal.
            Assert.Equal(before + 1, game.Received("createGroup(?=.*\"name\":\"Clan Of Tests\")(?=.*\"tag\":\"CoT\")(?=.*\"image\":\"" + Regex.Escape(logo) + "\")"));
            Assert.Contains("MyGroupPage/profileInfo/groupName \"[CoT] Clan Of Tests\"", EngineLoop.DumpHierarchy());
            game.BackToTown();
        }

        // The answer carries the town without the sold wares: no "partial" dialog.
        [Fact]
        public void SoldWaresLeaveTheTown()
        {
            game.BackToTown();
            // Counting earlier sellTradeWare messages lets the +1 below isolate this sale on the
            // shared fixture.
            var sold = game.Received("sellTradeWare");
            game.WithoutErrors(() => game.Steps("call HudSteady.OnToggleMapClick; call TransportIcon.OnClick; call OutpostSectionSell.OnSellButtonClick"));
            Assert.Equal(sold + 1, game.Received("sellTradeWare"));
            Assert.Equal(0, Models.town.wares["amber"]);
            Assert.Empty(GameFixture.Active(typeof(Dialog)));
            game.BackToTown();
        }

        [Fact]
        public void TypingATooShortNameOrEmailOnTheLoginPageMarksIt()
        {
            game.BackToTown();
            game.WithoutErrors(() =>
            {
                Fullscreen.Show<LoginWithCredentials>(); // as the new user's name page opens it
                // Setting the text and calling its change handler are separate steps, so the
                // colour checked below is the one the handler chose for a@b.
                game.Steps("set LoginWithCredentials.usernameOrEmailInput a@b; call LoginWithCredentials.OnUsernameOrEmailValueChanged");
            });
            var input = ((LoginWithCredentials)GameFixture.Active(typeof(LoginWithCredentials))[0]).usernameOrEmailInput;
            Assert.Equal(Color.red, input.GetComponent<Image>().color);
            game.BackToTown();
        }

        [Fact]
        public void BackKeyClosesTheOpenPage()
        {
            game.BackToTown();
            // After the news page opens, the Escape key is sent as the back key.
            game.WithoutErrors(() => game.Steps("call HudMainMenu.OnShowNewsClick; key Escape"));
            Assert.False(Fullscreen.IsVisible());
            game.BackToTown();
        }
    }
}
