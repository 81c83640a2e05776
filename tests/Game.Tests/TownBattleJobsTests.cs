using System.Linq;
using battle;
using drataVio.models.profiles;
using prefabs;
using prefabs.ui.hud;
using scene.ui;
using town.building;
using UnityEngine.EventSystems;
using UnityEngine.UI;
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
        public void TownShowsALevelZeroBuildingWithItsConstructionSignAndAProductionBuildingWithItsWaresSign()
        {
            game.BackToTown();
            var hideout = Building("hideout");
            Assert.True(hideout.GetComponent<BuildingConstructionHandler>().stageZero.activeInHierarchy);
            Assert.False(hideout.transform.Find("stage").gameObject.activeSelf);
            Assert.True(Building("farmer").Signs.resourceSign.gameObject.activeInHierarchy);
            Assert.False(Building("main").Signs.resourceSign.gameObject.activeInHierarchy);
        }

        [Fact]
        public void TapOnAProductionBuildingsSignCollectsIt()
        {
            game.BackToTown();
            var before = game.Received("transferWares");
            var signs = Building("farmer").Signs;
            game.WithoutErrors(() => signs.OnPointerClick(new PointerEventData(null) { pointerCurrentRaycast = new RaycastResult { gameObject = signs.resourceSign.gameObject } }));
            Assert.True(game.Received("transferWares") > before, "the server received no transferWares");
            game.BackToTown();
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

        [Fact]
        public void VisitedTownShowsItsOwnerAndTheExitReturns()
        {
            game.BackToTown();
            game.WithoutErrors(() =>
            {
                UserHelpers.DisplayProfile(2);
                game.Steps("call ProfilePageController.OnVisitTownClick");
            });
            Assert.Equal("Rival", ((TownOwner)game.Find(typeof(TownOwner), 0)).username.text);
            var exitTown = UiController.headUpDisplay.exitTown;
            game.WithoutErrors(() => exitTown.GetComponentInChildren<Button>().onClick.Invoke());
            Assert.False(exitTown.activeSelf);
            Assert.True(scene.GameController.instance.town.IsActive());
            game.BackToTown();
        }

        [Fact]
        public void BattleAgainstASectorPlaysToItsEnd()
        {
            game.BackToTown();
            UnitController[] units = null;
            game.WithoutErrors(() =>
            {
                game.Steps("call HudSteady.OnToggleMapClick; call MapController.ShowSectorDetails 0; call SectorDetailsPage.OnStartBattleClick; "
                    + "call BattleStartHud.OnUnitSelectorClick 0; call BattleStartHud.OnConfirmUnitSelectionClick; set BattleStartHud.startButton click");
                game.Find(typeof(BattlePlayHud), 0);
                units = GameFixture.Active(typeof(UnitController)).Cast<UnitController>().ToArray();
                game.Until(() => GameFixture.Active(typeof(BattlePlayHud)).Length == 0, "the battle's end");
            });
            Assert.Equal(2, units.Length);
            Assert.All(units, u => Assert.True(u.model.amount < u.model.startAmount, u.model.type + "'s count did not fall"));
            Assert.Contains(units, u => u.dead);
            game.BackToTown();
        }
    }
}
