/*
 * Drives the started game through the map, outposts, challenge, group war and group pages and
 * asserts on what those screens show. Every test starts from the town's HUD via BackToTown,
 * directly or through WithModels, because game and server are shared and a failed test may leave a
 * screen open. WithModels swaps client models through GiveModels, which answers markNewsRead with
 * the patched models, and restores the served ones in a finally block. Screens are reached by
 * Steps commands or direct calls inside WithoutErrors, and Find waits for each component.
 */
using System;
using System.Linq;
using drataVio;
using drataVio.core.actions;
using drataVio.map;
using drataVio.models;
using Newtonsoft.Json.Linq;
using prefabs;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Jobs on the map and its pages in the started program (see GameFixture), done as the player does them with the scene's
    // controls; a touch on the map is the map's ProcessTouch of what was touched, given by its path.
    public class MapJobsTests : IClassFixture<GameFixture>
    {
        /// <summary>
        /// The action whose answer GiveModels uses to carry models and the silver-outpost test uses
        /// to carry an event; the test that replaces it resets it in a finally block.
        /// </summary>
        const string Action = "markNewsRead";
        // an amber transport under way
        const string Transport = "{'map':{'transports':{'amber':{'outpostID':1,'wareType':'amber','status':'active','dtStart':'2020-01-01T00:00:00Z','dtEnd':'2099-01-01T00:00:00Z','amount':500}}}}";
        // the user's group (the user its boss with every right), and its war: ten sectors held by an NPC, each with a unit more
        const string Group = "'groupID':1,'name':'Testers','tag':'TST','image':'1.2.3','bossName':'Tester','userRights':31,"
            + "'members':{'1':{'userID':1,'name':'Tester','image':'1.2.3.0.0.0.4.0.0.100','rank':1,'groupRank':1}}";
        /// <summary>
        /// Built at run time, so static readonly rather than const: sectors 200 to 209, each with
        /// id − 195 trooper2 units, so 200 holds 5 and 209 holds 14.
        /// </summary>
        static readonly string War = "'groupWar':{'warID':1,'dtStart':'2020-01-01T00:00:00Z','points':0,'opponentPoints':0,"
            + "'opponent':{'$type':'group','groupID':2,'name':'Rivals','tag':'RIV','image':'1.1.1','bossName':'Rival','numMembers':3},'sectors':["
            + string.Join(",", Enumerable.Range(200, 10).Select(id => "{'sectorID':" + id + ",'owner':{'$type':'npc','faction':'harald','region':0},"
                + "'skin':'default','points':0,'units':{'trooper2':" + (id - 195) + "},'positions':{'trooper2':0},'dtConquer':'2020-01-01T00:00:00Z'}")) + "]}";
        readonly GameFixture game;

        public MapJobsTests(GameFixture game) => this.game = game;

        [Fact]
        public void MapShowsTheSectorsInTheirStatesAndASectorsDetails()
        {
            game.BackToTown();
            game.WithoutErrors(() => game.Steps("call HudSteady.OnToggleMapClick; call MapController.ProcessTouch Game/map/mapRegions/region1/region")); // the user's
            var sectors = Map().mapRegions.CurrentRegion.sectors;
            Assert.True(sectors[0].gameObject.activeInHierarchy);
            // Colours are read from each sector's material, so this checks the state as drawn, not
            // only the model.
            Assert.Equal(MapColors.freeSector, sectors[0].mesh.sharedMaterial.color);
            Assert.Equal(MapColors.conqueredSector, sectors[9].mesh.sharedMaterial.color); // liberated in the map model
            // Touching a sector of the open region opens its details page, which Find waits up to
            // 10 s for.
            game.WithoutErrors(() => game.Steps("call MapController.ProcessTouch Game/map/mapRegions/region1/sector0"));
            var details = (SectorDetailsPage)game.Find(typeof(SectorDetailsPage), 0);
            Assert.False(details.adsFreeChangeButton.gameObject.activeInHierarchy); // too few units to change the opponent: no ad
            game.BackToTown();
        }

        [Fact]
        public void MapPlacesTheTransports() => WithModels(Transport, () =>
        {
            game.WithoutErrors(() =>
            {
                game.Steps("call HudSteady.OnToggleMapClick");
                // Placing the icon can take frames after the map opens, hence the wait for an
                // active icon.
                game.Until(() => Map().mapTransports.transportIcons.Any(i => i.gameObject.activeSelf), "a transport to be placed", 5);
            });
            // The one transport in the patch shows as a single active icon named after its ware;
            // no other icon is active.
            Assert.Equal(new[] { "amber" }, Map().mapTransports.transportIcons.Where(i => i.gameObject.activeSelf).Select(i => i.name));
        });

        [Theory]
        [InlineData("cloth")] // no transport: locked
        [InlineData("reports")]
        public void OutpostsPageShowsOnlyTheWaresSections(string tab) => WithModels(Transport, () =>
        {
            game.WithoutErrors(() =>
            {
                game.Steps("call HudSteady.OnToggleMapClick");
                game.Until(() => GameFixture.Active(typeof(TransportIcon)).Length > 0, "the transport to be placed", 5);
                game.Steps("call MapController.ProcessTouch Game/map/mapTransports/amber"); // the transport's ware
            });
            var page = (OutpostsPageController)game.Find(typeof(OutpostsPageController), 0);
            // Opened from the amber transport, the page shows both the transport and the sell
            // section.
            Assert.True(page.transport.gameObject.activeInHierarchy && page.sell.gameObject.activeInHierarchy);
            // The tab is the nav item tagged with the case's name; Array.Find gives null if none
            // has that tag.
            game.WithoutErrors(() => page.navigation.OnNavItemClick(Array.Find(page.navigation.navItems, i => i.CompareTag(tab)))); // its tab pressed
            Assert.False(page.transport.gameObject.activeInHierarchy || page.sell.gameObject.activeInHierarchy);
        });

        [Fact]
        public void ChallengeShowsItsRankingAndTheSliderChangesTheLevel()
        {
            game.BackToTown();
            game.WithoutErrors(() => game.Steps("call HudSteady.OnToggleMapClick; call ChallengeRegionController.HandleClick"));
            var challenge = (Challenge)game.Find(typeof(Challenge), 0);
            Assert.Equal(new[] { "Rival", "Runner", "Tester" }, challenge.rankingTopThree.Select(e => e.textUsername.text));
            Assert.Equal(new[] { "Runner", "Tester" }, challenge.rankingMyRange.Where(e => e.gameObject.activeSelf).Select(e => e.textUsername.text));
            Assert.Equal("20", challenge.units[0].unitNumText.text); // the highest level open to the user: 3
            game.WithoutErrors(() => challenge.levelSlider.value = 2); // as the player's set does
            Assert.Equal("10", challenge.units[0].unitNumText.text);
            game.BackToTown();
        }

        [Fact]
        public void GroupWarShowsItsSectorsAndASectorsDetails() => WithModels("{'group':{" + Group + ",'numMembers':3," + War + "}}", () =>
        {
            game.WithoutErrors(() => game.Steps("call HudSteady.OnToggleMapClick; call MapController.ProcessTouch Game/map/groupWarRegion/region"));
            var sectors = Map().groupWarRegion.sectors;
            // All ten war sectors of the patch are shown.
            Assert.Equal(10, sectors.Count(s => s.gameObject.activeInHierarchy));
            // From War: sector 200 has 200 − 195 = 5 units and 201 has 6, so the region's first
            // two sectors must show these counts.
            foreach (var (sector, count) in new[] { (0, "5"), (1, "6") })
            {
                game.WithoutErrors(() => game.Steps("call MapController.ProcessTouch Game/map/groupWarRegion/sector" + sector));
                Assert.Equal(count, ((GroupWarSectorDetailsPage)game.Find(typeof(GroupWarSectorDetailsPage), 0)).unitCount.text);
            }
        });

        [Theory]
        [InlineData(3, 1, null)]
        [InlineData(1, 0, "groupWar.registration.errMinMembers")] // too few members: the code's own message
        public void GroupWarRegistrationRegisters(int members, int registrations, string message) => WithModels("{'group':{" + Group + ",'numMembers':" + members + "}}", () =>
        {
            // Received counts over the server's whole log for the process, so the count is taken
            // before and compared as a difference.
            var before = game.Received("registerForGroupWar");
            game.WithoutErrors(() => game.Steps("call HudSteady.OnToggleMapClick; call MapController.OpenGroupWarRegion; call GroupWarRegistrationPage.OnRegisterClick"));
            Assert.NotEmpty(GameFixture.Active(typeof(GroupWarRegistrationPage)));
            Assert.Equal(before + registrations, game.Received("registerForGroupWar"));
            // With one member the refusal comes as the game's dialog with the localized message,
            // and no request reaches the server.
            if (message != null) Assert.Equal(Models.i18n.Get(message), App.instance.dialog.message.text);
        });

        [Fact]
        public void SilverOutpostsFeedbackShowsItsPicture()
        {
            game.BackToTown();
            // The event makes the game queue an outpost-assigned feedback for the silver outpost.
            game.Answer(Action, JObject.Parse("{'events':[{'$type':'outpostAssignedEvent','wareType':'silver','outpostID':20}]}"));
            try
            {
                game.WithoutErrors(() => game.Run(new MarkNewsRead()));
            }
            finally
            {
                // Deleting the answer file makes the server answer {} again even when the run
                // fails, so later markNewsRead calls don't carry this event.
                game.Answer(Action, null);
            }
            var feedback = (drataVio.tutorial.OutpostAssignedFeedback)game.Find(typeof(drataVio.tutorial.OutpostAssignedFeedback), 0);
            Assert.Equal(feedback.silverSprite, feedback.image.sprite);
            game.WithoutErrors(() => game.Steps("set OutpostAssignedFeedback.button click")); // on to the silver outpost's page
            game.BackToTown();
        }

        [Fact]
        public void GroupLogoEditorStepsThroughTheSigns()
        {
            game.BackToTown();
            game.WithoutErrors(() => game.Steps("call HudSidebar.OnGroupClick"));
            var page = (prefabs.group.GroupPageController)game.Find(typeof(prefabs.group.GroupPageController), 0);
            game.WithoutErrors(() => page.navigation.OnNavItemClick(page.createButton)); // its tab pressed: a random logo
            var signs = (prefabs.group.LogoSignSelector)game.Find(typeof(prefabs.group.LogoSignSelector), 0);
            // active is the sign picked at random when the tab opened.
            var (count, random) = (scene.ResourceHolder.logoGroupSignsNamed.Count, signs.active);
            Assert.True(count > 1);
            game.WithoutErrors(() => game.Steps("call LogoSignSelector.OnShowNextClick"));
            // The assertion implies 1-based indices that wrap: with 5 signs, 2 steps to 3 and 5
            // back to 1.
            Assert.Equal(random % count + 1, signs.active);
            game.BackToTown();
        }

        MapController Map() => (MapController)game.Find(typeof(MapController), 0);

        /// <summary>
        /// Taps on to the next feedback and returns false, so the Until in WithModels keeps running
        /// frames while the feedback object stays active.
        /// </summary>
        static bool Tap()
        {
            Feedback.Next();
            return false;
        }

        // Runs act from the town with the client's models patched (the patch's fields over the served ones, newer than the
        // client's, as an action's answer carries the models it changed), then gives it the served ones again.
        void WithModels(string patch, Action act)
        {
            var patched = JObject.Parse(patch);
            game.BackToTown();
            // GiveModels writes each patch's version into patched, one above the client's.
            game.GiveModels(patched);
            try
            {
                act();
            }
            finally
            {
                // Runs even when act fails, so the next test finds the town and the served models.
                game.BackToTown();
                // An empty object per patched model name gives the served models back, again one
                // version newer so the client takes them.
                game.GiveModels(new JObject(patched.Properties().Select(p => new JProperty(p.Name, new JObject()))));
                // the feedbacks it queued (the group war region's hint) tapped on until none is left
                game.Until(() => !App.instance.feedback.gameObject.activeSelf || Tap(), "the feedbacks to end", 10);
            }
        }
    }
}
