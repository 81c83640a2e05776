/*
 * Checks that step scripts driving the scene's controls make the game send the named actions to
 * the fixture's server. Each case's second string lists one or more action names separated by
 * spaces. The receive count of every named action must rise across the steps.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
    // Jobs inside the screens of the started program (see GameFixture), done as the player does them with the scene's
    // controls: each reaches the server with its action(s).
    public class ScreenJobsTests : IClassFixture<GameFixture>
    {
        readonly GameFixture game;

        public ScreenJobsTests(GameFixture game) => this.game = game;

        /// <summary>
        /// The friend-list case names two actions, searchUsers and addFriend, so both counts must
        /// rise.
        /// </summary>
        [Theory]
        [InlineData("call HudAvatar.OnClick; call MyProfilePageController.OnEditNameClick; set MyProfilePageController.usernameInput NewName; call MyProfilePageController.OnSaveNameClick", "modifyUser")]
        [InlineData("call HudMainMenu.OnShowSupportClick; set SupportPage.inputMail a@b.de; set SupportPage.inputMessage Hello; set SupportPage.categories 2; call SupportPage.OnSubmitTicketClick; set Dialog.btn1 click", "requestSupport")]
        [InlineData("call HudMainMenu.OnShowFriendlistClick; set FriendlistPageController.searchInput Rival; call FriendlistPageController.OnStartSearchClick; call PlayerSearchResultEntry.OnAddFriendClick", "searchUsers addFriend")]
        [InlineData("call HudSidebar.OnGroupClick; call GroupPageController.ShowSearch; set GroupSearchPage.searchInput Clan; call GroupSearchPage.OnStartSearchClick", "searchGroup")]
        [InlineData("call HudMainMenu.OnShowSettingsClick; call FullscreenSubpageNavigation.OnClickSubpageNavItem 3; call DeviceEntry.OnEditDeviceNameClick; set DeviceEntry.newName MyPhone; call DeviceEntry.OnSubmitDeviceNameClick", "renameDevice")]
        [InlineData("call HudResources.OnShowMoneyInfoClick; call MoneyPage.OnFetchAllClick", "transferAllWares")]
        [InlineData("call HudMainMenu.OnShowRankingsClick; call RankingPageController.ShowHappening", "getRankingHappening")]
        [InlineData("call HudSidebar.OnTrainingClick; call TrainingUnit.OnClick; call SkillManager.OnPowerUpClick; call SkillManager.OnSaveButtonClick", "setTraining")]
        public void JobReachesTheServer(string steps, string actions)
        {
            game.BackToTown(); // after a failed case
            // Counts are taken before the steps, so messages from earlier tests on the shared
            // fixture cannot pass the check; before[i] belongs to the i-th name.
            var before = actions.Split(' ').Select(game.Received).ToArray();
            game.WithoutErrors(() => game.Steps(steps));
            // Each name is paired with its index to find its count from before; a rise of more
            // than one also passes.
            foreach (var (action, i) in actions.Split(' ').Select((a, i) => (a, i)))
                Assert.True(game.Received(action) > before[i], "the server received no " + action);
            game.BackToTown();
        }
    }
}
