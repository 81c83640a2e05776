using System;
using System.Linq;
using drataVio.map;
using prefabs;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Jobs on the map and its pages in the started program (see GameFixture), done as the player does them with the scene's
    // controls; a touch on the map is the map's ProcessTouch of what was touched.
    public class MapJobsTests : IClassFixture<GameFixture>
    {
        readonly GameFixture game;

        public MapJobsTests(GameFixture game) => this.game = game;

        [Fact]
        public void MapShowsTheSectorsInTheirStatesAndASectorsDetails()
        {
            game.BackToTown();
            game.WithoutErrors(() => game.Steps("call HudSteady.OnToggleMapClick; call MapController.ShowIterationRegion"));
            var sectors = Map().mapRegions.CurrentRegion.sectors;
            Assert.Equal(MapColors.freeSector, sectors[0].mesh.sharedMaterial.color);
            Assert.Equal(MapColors.conqueredSector, sectors[9].mesh.sharedMaterial.color); // liberated in the map model
            game.WithoutErrors(() => game.Steps("call MapController.ProcessTouch " + Touch(sectors[0])));
            Assert.NotEmpty(GameFixture.Active(typeof(SectorDetailsPage)));
            game.BackToTown();
        }

        [Fact]
        public void MapPlacesTheTransports()
        {
            game.BackToTown();
            game.WithoutErrors(() =>
            {
                game.Steps("call HudSteady.OnToggleMapClick");
                game.Until(() => Map().mapTransports.transportIcons.Any(i => i.gameObject.activeSelf), "a transport to be placed", 5);
            });
            Assert.Equal(new[] { "amber" }, Map().mapTransports.transportIcons.Where(i => i.gameObject.activeSelf).Select(i => i.name)); // the model's
            game.BackToTown();
        }

        MapController Map() => (MapController)game.Find(typeof(MapController), 0);

        // The index of what is touched among the active transforms, as the player gives it.
        static int Touch(Component touched) => Array.IndexOf(GameFixture.Active(typeof(Transform)), touched.transform);
    }
}
