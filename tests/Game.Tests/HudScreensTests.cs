using System;
using drataVio.map;
using prefabs;
using prefabs.menu;
using prefabs.profile;
using prefabs.ui.hud;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    // The screens the HUD's buttons open in the started program (see GameFixture), each pressed as the scene's button does.
    public class HudScreensTests : IClassFixture<GameFixture>
    {
        readonly GameFixture game;

        public HudScreensTests(GameFixture game) => this.game = game;

        /// <summary>
        /// Each case starts from and ends at the town's HUD, so the cases' order doesn't matter.
        /// </summary>
        [Theory]
        // the fullscreen pages
        [InlineData(typeof(HudSidebar), nameof(HudSidebar.OnGroupClick), typeof(prefabs.group.GroupPageController))]
        [InlineData(typeof(HudSidebar), nameof(HudSidebar.OnOutpostClick), typeof(OutpostsPageController))]
        [InlineData(typeof(HudSidebar), nameof(HudSidebar.OnQuestsClick), typeof(Quests))]
        [InlineData(typeof(HudSidebar), nameof(HudSidebar.OnShowBattleReportsClick), typeof(prefabs.battleReports.BattleReportsPageController))]
        [InlineData(typeof(HudSidebar), nameof(HudSidebar.OnTrainingClick), typeof(Training))]
        [InlineData(typeof(HudSteady), nameof(HudSteady.OnShopClick), typeof(prefabs.shop.Shop))]
        [InlineData(typeof(HudMainMenu), nameof(HudMainMenu.OnShowSettingsClick), typeof(prefabs.settings.SettingsPageController))]
        [InlineData(typeof(HudMainMenu), nameof(HudMainMenu.OnShowRankingsClick), typeof(prefabs.rankings.RankingPageController))]
        [InlineData(typeof(HudMainMenu), nameof(HudMainMenu.OnShowFriendlistClick), typeof(FriendlistPageController))]
        [InlineData(typeof(HudMainMenu), nameof(HudMainMenu.OnShowAchievementsClick), typeof(AchievementsPageController))]
        [InlineData(typeof(HudMainMenu), nameof(HudMainMenu.OnShowNewsClick), typeof(NewsPageController))]
        [InlineData(typeof(HudMainMenu), nameof(HudMainMenu.OnShowMessagingClick), typeof(prefabs.messaging.ThreadListPage))]
        [InlineData(typeof(HudChat), nameof(HudChat.OnClick), typeof(prefabs.chat.ChatPageController))]
        [InlineData(typeof(HudAvatar), nameof(HudAvatar.OnClick), typeof(MyProfilePageController))]
        [InlineData(typeof(HudResources), nameof(HudResources.OnShowCoinShopClick), typeof(prefabs.shop.Shop))]
        // the window's pages
        [InlineData(typeof(HudSteady), nameof(HudSteady.OnOffenseClick), typeof(RecruitUnitsPage))]
        [InlineData(typeof(HudSteady), nameof(HudSteady.OnPvpClick), typeof(PvPDetailsPage))]
        [InlineData(typeof(HudMainMenu), nameof(HudMainMenu.OnShowSupportClick), typeof(SupportPage))]
        [InlineData(typeof(HudResources), nameof(HudResources.OnShowMoneyInfoClick), typeof(MoneyPage))]
        // the views: the town's defense (its HUD) and the map
        [InlineData(typeof(HudSidebar), nameof(HudSidebar.OnDefenseClick), typeof(BattleDefenseHud))]
        [InlineData(typeof(HudSteady), nameof(HudSteady.OnToggleMapClick), typeof(MapController))]
        public void HudButtonOpensItsScreen(Type hud, string button, Type screen) => Press(hud, button, screen, _ => { });

        /// <summary>
        /// The profile must show the user's name from the server's models.json.
        /// </summary>
        [Fact]
        public void ProfileShowsTheUsersNameFromTheServer() =>
            Press(typeof(HudAvatar), nameof(HudAvatar.OnClick), typeof(MyProfilePageController), page =>
                Assert.Equal((string)game.Data("models.json")["user"]["name"], ((MyProfilePageController)page).profileUser.usernameText.text));

        // Presses the button (its public method on the active HUD part, as the player calls it), runs frames until the screen
        // is active and its requests are answered (with no exception logged nor client error reported), checks it and goes
        // back to the town's HUD.
        void Press(Type hud, string button, Type screen, Action<Object> check)
        {
            game.BackToTown(); // after a failed case
            game.WithoutErrors(() =>
            {
                // The first active instance; the button's method takes no arguments.
                hud.GetMethod(button).Invoke(GameFixture.Active(hud)[0], null);
                game.Until(() => GameFixture.Active(screen).Length > 0, screen.Name + " to show", 10);
            });
            // Checked after WithoutErrors, once the screen's requests are answered.
            check(GameFixture.Active(screen)[0]);
            // Back to the HUD, so the next case starts there.
            game.BackToTown();
        }
    }
}
