/*
 * Drives the running game through the shared GameFixture to check town and battle jobs from end to
 * end. Each test first calls BackToTown, then runs scripted Steps strings that call methods or set
 * fields on scene controls. It checks either scene objects found with Find or Active, or how many
 * times the server got an action, counted by Received. Tests that change shared data (served
 * answers through Answer, models through GiveModels) put it back in finally blocks, so later tests
 * in the same class start from the usual data.
 */
using System;
using System.Linq;
using battle;
using drataVio;
using drataVio.models.profiles;
using Newtonsoft.Json.Linq;
using prefabs;
using prefabs.ui.hud;
using scene.ui;
using town.building;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Jobs in the town and in battle in the started program (see GameFixture), done as the player does them with the scene's
    // controls: the town's buildings and their signs, a visited town, battles played to their end, the defense HUD, a battle's
    // report and details pages, a booster chosen.
    public class TownBattleJobsTests : IClassFixture<GameFixture>
    {
        /// <summary>
        /// IClassFixture gives every test in this class the same fixture instance, so one running
        /// game carries its state from test to test; this is why each test begins and ends with
        /// BackToTown.
        /// </summary>
        readonly GameFixture game;

        public TownBattleJobsTests(GameFixture game) => this.game = game;

        /// <summary>
        /// Single throws when no building or more than one building has the name, so a renamed or
        /// duplicated building fails the test here instead of at the assertion.
        /// </summary>
        static BuildingController Building(string type) =>
            scene.GameController.instance.town.buildingControllers.Single(b => b.name == type);

        [Fact]
        public void TownShowsALevelZeroBuildingWithItsConstructionSignAndAProductionBuildingWithItsWaresSign()
        {
            game.BackToTown();
            var hideout = Building("hideout");
            // The hideout is checked through two objects: the construction handler's stageZero is
            // visible and the "stage" child is inactive. The farmer shows its resource sign and
            // the main building does not.
            Assert.True(hideout.GetComponent<BuildingConstructionHandler>().stageZero.activeInHierarchy);
            Assert.False(hideout.transform.Find("stage").gameObject.activeSelf);
            Assert.True(Building("farmer").Signs.resourceSign.gameObject.activeInHierarchy);
            Assert.False(Building("main").Signs.resourceSign.gameObject.activeInHierarchy);
        }

        [Fact]
        public void TapOnAProductionBuildingsSignCollectsIt()
        {
            game.BackToTown();
            // The count is taken before the tap, so the assertion checks that it grew; earlier
            // tests in the shared game may already have sent transferWares.
            var before = game.Received("transferWares");
            // Steps address a component as "Type#n", its index among the active instances. The
            // farmer's handler is looked up in the Active list so the click reaches its sign and
            // not another building's.
            var signs = Array.IndexOf(GameFixture.Active(typeof(BuildingSignsHandler)), Building("farmer").Signs);
            game.WithoutErrors(() => game.Steps("call BuildingSignsHandler#" + signs + ".OnPointerClick Game/town/farmer/buildingSignsPrefab(Clone)/resourceSign"));
            Assert.True(game.Received("transferWares") > before, "the server received no transferWares");
            game.BackToTown();
        }

        [Fact]
        public void BuildingPageShowsTheUnmetRequirement()
        {
            game.BackToTown();
            game.WithoutErrors(() => game.Steps("call HudBuildMenuItem#3.OnInfoClick"));
            var page = (BuildingUpgradePage)game.Find(typeof(BuildingUpgradePage), 0);
            Assert.Equal("Requires Headquarters level 2", page.requirementText.text);
            Assert.False(page.adsFreeCompleteButton.gameObject.activeInHierarchy); // nothing to complete
            game.BackToTown();
        }

        // A running upgrade's page: once the user's video tokens come (a user-only change, the page isn't refreshed), the
        // countdown's tick shows the ads box, and its free-complete button claims the reward.
        [Fact]
        public void BuildingPageCompletesAnUpgradeByVideoOnceTokensCome()
        {
            game.BackToTown();
            // Gives the town a next entry for the barracks whose start lies in the past and whose
            // end lies in the future, which gives the page a running upgrade to show.
            game.GiveModels(JObject.Parse("{'town': {'next': {'7': {'nextID': 7, 'clazz': 'building', 'type': 'barracks', 'num': 1, 'total': 1, "
                + "'dtStart': '2020-01-01T00:00:00Z', 'dtEnd': '2099-01-01T00:00:00Z'}}}}"));
            try
            {
                var before = game.Received("claimVideoRewardConstruction");
                game.WithoutErrors(() =>
                {
                    game.Steps("call HudBuildMenuItem#1.OnInfoClick");
                    var page = (BuildingUpgradePage)game.Find(typeof(BuildingUpgradePage), 0);
                    Assert.False(page.adsContainer.activeInHierarchy); // no token yet
                    game.GiveModels(JObject.Parse("{'user': {'rewardedVideoToken': 2}}"));
                    game.Until(() => page.adsContainer.activeInHierarchy, "the ads box");
                    game.Steps("set BuildingUpgradePage.adsFreeCompleteButton click");
                });
                // Exactly one claim is expected, so a second click, or a claim sent on more than
                // one tick, would make this before + 2 and fail.
                Assert.Equal(before + 1, game.Received("claimVideoRewardConstruction"));
            }
            finally
            {
                game.BackToTown();
                game.GiveModels(JObject.Parse("{'town': {}, 'user': {}}"));
            }
        }

        [Fact]
        public void VisitedTownShowsItsOwnerAndTheExitReturns()
        {
            game.BackToTown();
            game.WithoutErrors(() =>
            {
                // Profile 2 is the user the test expects to be named "Rival"; the revenge case
                // below also serves user 2 as "Rival".
                UserHelpers.DisplayProfile(2);
                game.Steps("call ProfilePageController.OnVisitTownClick");
            });
            Assert.Equal("Rival", ((TownOwner)game.Find(typeof(TownOwner), 0)).username.text);
            var exitTown = UiController.headUpDisplay.exitTown;
            // The exit button's onClick is invoked directly instead of going through a step. The
            // town must be active again afterwards and the exit control hidden.
            game.WithoutErrors(() => exitTown.GetComponentInChildren<Button>().onClick.Invoke());
            Assert.False(exitTown.activeSelf);
            Assert.True(scene.GameController.instance.town.IsActive());
            game.BackToTown();
        }

        // A sector's battle start; the battle's start HUD: the first unit type chosen with all its units, the start button pressed.
        const string Sector = "call HudSteady.OnToggleMapClick; call MapController.ShowSectorDetails 0; call SectorDetailsPage.OnStartBattleClick";
        /// <summary>
        /// Units chooses the first unit type and confirms. Start adds the start-button press, so
        /// Units alone (used by the booster test) stops before the battle begins and leaves room
        /// for other taps.
        /// </summary>
        const string Units = "call BattleStartHud.OnUnitSelectorClick 0; call BattleStartHud.OnConfirmUnitSelectionClick";
        const string Start = Units + "; set BattleStartHud.startButton click";

        // A battle plays to its end: both sides' counts fall and a unit dies. answer: merged into the action's served answer.
        [Theory]
        [InlineData(Sector + "; " + Start, null, null)]
        [InlineData("call HudMainMenu.OnShowFriendlistClick; set FriendlistPageController.searchInput Rival; call FriendlistPageController.OnStartSearchClick; "
            + "call UnderAttackFeedback.ShowBattle", "searchUsers",
            "{'events':[{'$type':'battleStartEvent','battleStart':{'battleID':2,'dtEnd':'2099-01-01T00:00:00Z'}}]}")]
        [InlineData("call HudSidebar.OnShowBattleReportsClick; call BattleReportsPageController.ShowReportsPage; call ReportsEntry.OnDetailsButtonClick; call BattleReport.OnPlayClick", null, null)]
        [InlineData("call HudSidebar.OnShowBattleReportsClick; call BattleReportsPageController.ShowRevengePage; call RevengeEntry.OnRevengeButtonClick; "
            + "call RevengeDetailsPage.OnStartBattleClick; " + Start, "startBattle",
            "{'result':{'sectorID':501,'defender':{'$type':'user','userID':2,'name':'Rival','image':'1.2.3.0.0.0.4.0.0.100','rank':2}}}")]
        public void BattlePlaysToItsEnd(string steps, string action, string answer)
        {
            game.BackToTown();
            // The answer patch is merged into a deep clone, so served stays untouched and can be
            // put back in finally. For example, the searchUsers case adds a battleStartEvent with
            // battleID 2, and the startBattle case sets the defender to user 2, "Rival", in sector
            // 501.
            var served = action == null ? null : game.Data("actions/" + action + ".json");
            if (action != null)
            {
                var patched = (JObject)served.DeepClone();
                patched.Merge(JObject.Parse(answer));
                game.Answer(action, patched);
            }
            // Declared outside the lambda so that values captured during the battle can be checked
            // after the try block.
            UnitController[] units = null;
            string[] plates = null;
            try
            {
                game.WithoutErrors(() =>
                {
                    game.EndFeedbacks(); // what earlier jobs left: the fullscreen pages, the feedbacks queued (the tutorial's)
                    game.Steps(steps);
                    // The play HUD is found before the wait below. Until no BattlePlayHud is
                    // active, no battle is running, so the Until alone would pass at once.
                    var hud = (BattlePlayHud)game.Find(typeof(BattlePlayHud), 0);
                    plates = new[] { hud.myNamePlate.username.text, hud.opponentNameplate.username.text };
                    // Units are captured while the battle runs; the same objects are checked after
                    // the end for their final counts and death flags.
                    units = GameFixture.Active(typeof(UnitController)).Cast<UnitController>().ToArray();
                    game.Until(() => GameFixture.Active(typeof(BattlePlayHud)).Length == 0, "the battle's end");
                });
            }
            finally
            {
                // Runs even when a step or wait throws, so the next test gets the file's own
                // answer again.
                if (action != null) game.Answer(action, served);
            }
            // Both plates must be filled in and must differ, so each side shows its own name.
            Assert.True(plates[0] != "" && plates[1] != "" && plates[0] != plates[1], "the plates show " + string.Join(" and ", plates));
            // Every captured unit, on either side, must end with fewer than it started with.
            // Contains then requires at least one unit to be dead.
            Assert.All(units, u => Assert.True(u.model.amount < u.model.startAmount, u.model.type + "'s count did not fall"));
            Assert.Contains(units, u => u.dead);
            game.BackToTown();
        }

        [Fact]
        public void DefendersChosenOnTheDefenseHudAreSaved()
        {
            game.BackToTown();
            var before = game.Received("setTownDefense");
            game.WithoutErrors(() =>
            {
                // The slider is set to 3 and the selector's text must read "3" before the
                // selection is confirmed and the defense saved.
                game.Steps("call HudSidebar.OnDefenseClick; call BattleDefenseHud.OnUnitSelectorClick 0; set UnitAmountSelector.slider 3");
                Assert.Equal("3", ((prefabs.battle.UnitAmountSelector)game.Find(typeof(prefabs.battle.UnitAmountSelector), 0)).unitsNum.text);
                game.Steps("call BattleDefenseHud.OnConfirmUnitSelectionClick; call BattleDefenseHud.OnSaveDefenseClick");
            });
            Assert.True(game.Received("setTownDefense") > before, "the server received no setTownDefense");
            game.BackToTown();
        }

        [Fact]
        public void BattleReportShowsTheRemainingUnitsOfEachSide()
        {
            game.BackToTown();
            game.WithoutErrors(() => game.Steps("call HudSidebar.OnShowBattleReportsClick; call BattleReportsPageController.ShowReportsPage; call ReportsEntry.OnDetailsButtonClick"));
            var report = (BattleReport)game.Find(typeof(BattleReport), 0);
            // In the served report's first rows, my side has 0 of 4 left and the opponent 3 of 5;
            // the opponent's second row must be inactive.
            Assert.Equal("0/4", report.myRemainingUnits[0].unitNumbers.text);
            Assert.Equal("3/5", report.opponentRemainingUnits[0].unitNumbers.text);
            Assert.False(report.opponentRemainingUnits[1].gameObject.activeSelf);
            game.BackToTown();
        }

        // A battle's details page counts the opponent's units over its unit images.
        [Theory]
        [InlineData("call HudSteady.OnToggleMapClick; call MapController.ShowSectorDetails 0", typeof(SectorDetailsPage), "txtUnitNum", "5")]
        [InlineData("call HudSteady.OnPvpClick", typeof(PvPDetailsPage), "_txtUnitNum", "8")]
        [InlineData("call HudSidebar.OnShowBattleReportsClick; call BattleReportsPageController.ShowRevengePage; call RevengeEntry.OnRevengeButtonClick",
            typeof(RevengeDetailsPage), "txtUnitNum", "4")]
        public void DetailsPageCountsTheOpponentsUnits(string steps, System.Type page, string count, string expected)
        {
            game.BackToTown();
            game.WithoutErrors(() => game.Steps(steps));
            // The field name is a parameter because PvPDetailsPage names it "_txtUnitNum".
            // GetField without binding flags finds only public fields; any other name yields null,
            // and the test then fails with a null reference instead of a text mismatch.
            Assert.Equal(expected, ((Text)page.GetField(count).GetValue(game.Find(page, 0))).text);
            game.BackToTown();
        }

        [Fact]
        public void BoosterChosenBeforeABattleIsSent()
        {
            game.BackToTown();
            // Read as a regular expression, the (?=...) lookahead matches "startBattle" only when
            // "powerOffensive" comes later in the same text. Only starts that carry this booster
            // are counted.
            const string sent = "startBattle(?=.*powerOffensive)";
            var before = game.Received(sent);
            game.WithoutErrors(() =>
            {
                game.Steps(Sector + "; " + Units);
                // a tap on the booster: pressed and released within the frame (held half a second, its page would open)
                var button = Array.FindIndex(GameFixture.Active(typeof(BoosterButtonController)), b => b.name == "powerOffensive");
                const string booster = "Game/_battleStart/booster/powerOffensive";
                game.Steps("call BoosterButtonController#" + button + ".OnPointerDown " + booster + "; call BoosterButtonController#" + button + ".OnPointerUp " + booster, 0);
                game.Steps("set BattleStartHud.startButton click");
                // Find comes before the wait for the same reason as in BattlePlaysToItsEnd: with
                // no play HUD yet, the Until would pass at once.
                game.Find(typeof(BattlePlayHud), 0);
                game.Until(() => GameFixture.Active(typeof(BattlePlayHud)).Length == 0, "the battle's end");
            });
            Assert.True(game.Received(sent) > before, "the server received no startBattle with the booster");
            game.BackToTown();
        }
    }
}
