using System.Linq;
using prefabs;
using prefabs.ui.hud;
using town.building;
using Xunit;

namespace Game.Tests
{
    // Jobs in the town and in battle in the started program (see GameFixture), done as the player does them with the scene's
    // controls: the town's buildings and their signs.
    public class TownBattleJobsTests : IClassFixture<GameFixture>
    {
        readonly GameFixture game;

        public TownBattleJobsTests(GameFixture game) => this.game = game;

        static BuildingController Building(string type) =>
            scene.GameController.instance.town.buildingControllers.Single(b => b.name == type);

        [Fact]
        public void TownShowsALevelZeroBuildingWithoutItsStage()
        {
            game.BackToTown();
            var hideout = Building("hideout");
            Assert.True(hideout.gameObject.activeInHierarchy);
            Assert.False(hideout.transform.Find("stage").gameObject.activeSelf);
        }

        [Fact]
        public void BuildingPageShowsTheUnmetRequirement()
        {
            game.BackToTown();
            game.WithoutErrors(() =>
            {
                ((HudBuildMenuItem)game.Find(typeof(HudBuildMenuItem), 3)).OnInfoClick();
                game.Until(() => GameFixture.Active(typeof(BuildingUpgradePage)).Length > 0, "the building page", 10);
            });
            Assert.Equal("Requires Headquarters level 2", ((BuildingUpgradePage)GameFixture.Active(typeof(BuildingUpgradePage))[0]).requirementText.text);
            game.BackToTown();
        }
    }
}
