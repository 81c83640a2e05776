/*
 * Drives the world map view. It wires the region, outpost and transport components, listens to
 * user, map and group change events, and routes taps on map objects to pages, dialogs or state
 * changes. Two flags record which detail mode is open: the current iteration region's sectors or
 * the group war sectors. ProcessTouch reads a hit within that mode first and only otherwise routes
 * by tag. The flags are set by the Show/Hide methods that the MapState Iteration and GroupWar
 * states call on enter and leave, while Update moves transport icons about once per second.
 */
using drataVio.core;
using UnityEngine;
using drataVio.models;
using drataVio.tutorial;
using drataVio.models.profiles;
using prefabs;
using prefabs.rankings;
using scene;
using scene.transitions;
using scene.ui;
using prefabs.ui.hud;
using UnityEngine.UI;

namespace drataVio.map
{
    public class MapController : AView
    {
        public HappeningRegionController happeningRegion;
        public GroupWarRegionController groupWarRegion;
        public ChallengeRegionController challengeRegion;
        public MapCameraController camera;
        public MapRegions mapRegions;
        public MapOutposts mapOutposts;
        public MapTransports mapTransports;

        private bool _regionMarkerShown;
        private Vector3 _regionMarkerPosition;
        private bool _iterationRegionShown;
        private bool _groupWarRegionShown;
        /// <summary>
        /// Time.time of the last transport placement, used to throttle Update.
        /// </summary>
        private float _lastTransportUpdate;

        public void DBG_SetUserIteration(Slider slider)
        {
            // Sets the user iteration from a slider, truncating its float value, then calls
            // User.MaybeFire.
            Models.user.iteration = (int) slider.value;
            User.MaybeFire();
        }

        protected override void DoInit()
        {
            // PlaceTransports reads the lookup tables built by Init, so Init has to run before the
            // first Update places icons.
            mapTransports.Init();
            camera.SetState(MapCameraStates.DEFAULT);
        }

        private void OnEnable()
        {
            Group.Changed += OnGroupChanged;
            Map.Changed += OnMapChanged;
            User.Changed += OnUserChanged;
        }

        private void OnDisable()
        {
            Group.Changed -= OnGroupChanged;
            Map.Changed -= OnMapChanged;
            User.Changed -= OnUserChanged;
        }

        private void OnUserChanged()
        {
            // Refresh returns false when the iteration has not changed, so recoloring and the view
            // update are skipped.
            var mapChanged = mapRegions.Refresh();
            if (!mapChanged)
            {
                return;
            }
            // Uses the same threshold as the challenge tap in ProcessTouch: iteration 21 and up
            // gets the challenge color.
            challengeRegion.region.SetColor(
                Models.user.iteration > 20
                    ? MapColors.challengeRegion
                    : MapColors.defaultRegion
                );
            GameController.instance.UpdateView(new MapState.Default(), typeof(MapState.Iteration),
                typeof(MapState.Default));
        }

        private void OnMapChanged()
        {
            mapOutposts.AdjustIcons();
            // Sectors are recolored only while the iteration details are open.
            if (_iterationRegionShown)
            {
                mapRegions.CurrentRegion.UpdateSectors();
            }
        }

        private void OnGroupChanged()
        {
            // Losing the group or the war closes the group war sectors whether or not they are
            // shown.
            if (!Models.user.hasGroup || Models.group.groupWar == null)
            {
                HideGroupWarRegionDetails();

                return;
            }

            if (_groupWarRegionShown)
            {
                groupWarRegion.UpdateSectors();
            }
        }

        private void Update()
        {
            // Throttle: with the last placement at 10.0, a frame at 10.8 is skipped and one at
            // 11.2 places the icons and records 11.2.
            if (Time.time - _lastTransportUpdate <= 1)
            {
                return;
            }
            mapTransports.PlaceTransports();
            _lastTransportUpdate = Time.time;
        }

        public void ProcessTouch(Transform hitTransform)
        {
            var iteration = Models.user.iteration;
            // In a detail mode, any tap that is not on a sector pans back to the default map
            // state, and the tag switch below is not reached.
            if (_iterationRegionShown)
            {
                if (hitTransform.CompareTag("sector"))
                {
                    ShowSectorDetails(hitTransform);
                }
                else
                {
                    Transitions.PanReplace(new MapState.Default(), null);
                }
                return;
            }

            if (_groupWarRegionShown)
            {
                if (hitTransform.CompareTag("groupWarSector"))
                {
                    ShowGroupWarSectorDetails(hitTransform);
                }
                else
                {
                    Transitions.PanReplace(new MapState.Default(), null);
                }
                return;
            }
            switch (hitTransform.tag)
            {
                case "transportIcon":
                    hitTransform.GetComponent<TransportIcon>().OnClick();
                    break;
                case "happeningRegion":
                    happeningRegion.HandleClick();
                    break;
                case "challengeRegion":
                    // The challenge opens only after iteration 20; earlier taps do nothing.
                    if (iteration > 20)
                    {
                        challengeRegion.HandleClick();
                    }
                    break;
                case "groupWarRegion":
                    OpenGroupWarRegion();
                    break;
                case "userRegion":
                    GameController.instance.ToggleMap();
                    break;
                case "region":
                    // The collider sits on a child, so the RegionController is read from the
                    // parent; outpost is null when that region is not an outpost.
                    var ractRegion = hitTransform.parent.GetComponent<RegionController>();
                    var outpost = ractRegion as OutpostRegionController;
                    // Tapping the user's current region zooms into its sectors.
                    if (ractRegion == mapRegions.CurrentRegion)
                    {
                        Transitions.PanReplace(new MapState.Iteration(ractRegion), null);
                    }
                    else if (outpost != null && outpost.regionID < iteration)
                    {
                        var transport = Models.map.TransportOrDefault(outpost.regionID);
                        var sector = Models.map.OutpostSectorOrDefault(outpost.regionID);
                        if (sector != null)
                        {
                            Window.Show<OutpostDetailsPage>(p => p.SetData(sector));
                        }
                        else if (transport != null)
                        {
                            Fullscreen.Show<OutpostsPageController>(p => p.SetType(transport.wareType));
                        }
                        else
                        {
                            Fullscreen.Show<OutpostsPageController>(p => p.SetType(Models.map.GetFirstUnassignedOutpostType()));
                        }
                    }
                    else if (outpost != null)
                    {
                        Dialog.Ok(Models.i18n.Get("map.outpost.title"), Models.i18n.Get("map.outpost.text2", "regionName",
                            Models.map.GetRegionName(outpost.regionID).Color(global::models.BraretiaColor.BLUE)));
                    }
                    break;
            }
        }

        public void OpenGroupWarRegion()
        {
            // Both tutorial steps are added and shown on every call; without a group nothing else
            // follows.
            Feedback.AddTutorialStep(Tutorial.GroupWarSectorSoloStep())
                    .AddTutorialStep(Tutorial.GroupWarSectorGroupedStep())
                    .Show();

            if (Models.user.hasGroup)
            {
                if (Models.group.groupWar != null)
                {
                    Transitions.PanReplace(new MapState.GroupWar(), null);
                }
                else
                {
                    Window.Show<GroupWarRegistrationPage>();
                }
            }
        }

        private void ShowGroupWarSectorDetails(Transform hitTransform)
        {
            var index = groupWarRegion.GetSectorIndex(hitTransform);
            // -1 means the hit is not one of the group war squares.
            if (index == -1)
            {
                return;
            }
            ShowGroupWarSectorDetails(index);
        }

        private void ShowGroupWarSectorDetails(int sectorIndex)
        {
            if (!Models.user.hasGroup || Models.group.groupWar == null)
            {
                Window.Show<GroupWarRegistrationPage>();
                return;
            }
            // The index comes from the square order, which matches the war's sector list.
            var sector = Models.group.groupWar.sectors[sectorIndex];
            var battle = sector.GetActiveBattle();
            if (battle != null)
            {
                // During a battle, only the owner of the sector is taken into the battle; anyone
                // else gets an under-attack dialog.
                if (sector.owner is UserProfile && UserHelpers.IsMyUser(sector.owner as UserProfile))
                {
                    Controllers.battle.ShowBattlePlay(battle.battleID);
                }
                else
                {
                    Dialog.Ok(Models.i18n.Get("groupWar.sectors.ongoingBattle.title"),
                        Models.i18n.Get("groupWarSectorIsUnderAttack"));
                }
            }
            else
            {
                Window.Show<GroupWarSectorDetailsPage>(p => p.SetData(sectorIndex));
            }
        }

        private void ShowSectorDetails(Transform hitTransform)
        {
            var sectorIndex = mapRegions.CurrentRegion.GetSectorIndex(hitTransform);
            if (sectorIndex == -1)
            {
                return;
            }
            ShowSectorDetails(sectorIndex);
        }

        public void ShowSectorDetails(int sectorIndex)
        {
            var sector = Models.map.sectors[sectorIndex];
            // Tapping a liberated sector does nothing.
            if (sector.isLiberated)
            {
            }
            else if (sector.IsBattleActive())
            {
                Controllers.battle.ShowBattlePlay(sector.GetActiveBattle().battleID);
            }
            else
            {
                Window.Show<SectorDetailsPage>(p => p.SetData(sectorIndex));
            }
        }

        public void ShowGroupWarRegionDetails()
        {
            groupWarRegion.ShowSectors();
            _groupWarRegionShown = true;
        }

        public void HideGroupWarRegionDetails()
        {
            groupWarRegion.HideSectors();
            _groupWarRegionShown = false;
        }

        public void ShowIterationRegionDetails()
        {
            // The flag is true only when a current region exists; outpost icons are hidden while
            // sectors are open and shown again otherwise.
            _iterationRegionShown = mapRegions.ShowCurrentSectors();
            mapOutposts.SetIconsActive(!_iterationRegionShown);
        }

        public void HideIterationRegionDetails()
        {
            mapRegions.HideCurrentSectors();
            _iterationRegionShown = false;
            mapOutposts.SetIconsActive(!_iterationRegionShown);
        }

        public override ACameraController GetCamera()
        {
            return camera;
        }

        public void ShowIterationRegion()
        {
            // If the map is not active, it is toggled on first, and then the camera pans.
            if (!isActiveAndEnabled)
            {
                GameController.instance.ToggleMap();
            }

            Transitions.PanReplace(new MapState.Iteration(mapRegions.CurrentRegion), null);
        }
    }
}
