/*
 * View states for the map, each pairing the map controller with a camera state and setting up the
 * HUD and detail display on enter and leave. Default shows the main HUD. Iteration zooms to a
 * region and opens its sectors only if it is still the user's current region. GroupWar opens the
 * group war sectors, and Intro only sets the map toggle button. Each leave hook closes what its
 * enter opened, so panning to another state closes the previous detail mode.
 */
using drataVio.models.profiles;
using prefabs.ui.hud;
using scene;
using scene.ui;
using System;

namespace drataVio.map
{
    public static class MapState
    {
        public abstract class BaseState : AViewState
        {
            protected readonly MapController map;


            /// <summary>
            /// Every state targets the global map controller; map is null if that view is not a
            /// MapController.
            /// </summary>
            protected BaseState(CameraState cameraState) : base(global::scene.Controllers.map, cameraState)
            {
                map = view as MapController;
            }

        }

        public sealed class Default : BaseState
        {

            public Default() : base(MapCameraStates.DEFAULT)
            {

            }

            protected override void DoEnter(IViewState origin)
            {
                UiController.headUpDisplay.Show(HUDView.MAIN);
                UiController.headUpDisplay.SetToggleMapButton(ToggleMapButtonTarget.TOWN);
            }

            protected override void DoLeave(IViewState target)
            {

            }
        }

        public sealed class Iteration : BaseState
        {
            private readonly RegionController _region;

            /// <summary>
            /// The base constructor argument calls region.GetZoomState() before this body runs.
            /// </summary>
            public Iteration(RegionController region) : base(region.GetZoomState())
            {
                if (region == null)
                {
                    throw new ArgumentNullException("region");
                }
                _region = region;
            }

            protected override void DoEnter(IViewState origin)
            {
                // A region that is no longer current still gets the camera zoom, but no sectors or
                // HUD change.
                if (_region != map.mapRegions.CurrentRegion)
                {
                    return;
                }
                map.ShowIterationRegionDetails();
                // Combines the main HUD flag with the map HUD flag.
                UiController.headUpDisplay.Show(HUDView.MAIN | HUDView.MAP);
                UiController.headUpDisplay.SetToggleMapButton(ToggleMapButtonTarget.TOWN);
            }

            protected override void DoLeave(IViewState target)
            {
                // Hides without a condition, which also clears the controller's flag when DoEnter
                // returned early.
                map.HideIterationRegionDetails();
            }
        }

        public sealed class GroupWar : BaseState
        {
            public GroupWar() : base(MapCameraStates.GROUPWAR)
            {
            }

            protected override void DoEnter(IViewState origin)
            {
                map.ShowGroupWarRegionDetails();
                UiController.headUpDisplay.Show(HUDView.MAIN);
                UiController.headUpDisplay.SetToggleMapButton(ToggleMapButtonTarget.TOWN);
            }

            protected override void DoLeave(IViewState target)
            {
                map.HideGroupWarRegionDetails();
            }
        }

        public sealed class Intro : BaseState
        {
            public Intro(CameraState state) : base(state)
            {
            }

            protected override void DoEnter(IViewState origin)
            {
                UiController.headUpDisplay.SetToggleMapButton(ToggleMapButtonTarget.TOWN);
            }

            protected override void DoLeave(IViewState target)
            {
            }
        }
    }
}
