/*
 * Updates town scenery from a user profile: side buildings unlocked by the main building's level,
 * decorations that decide for themselves, and optionally the citizen system. Register makes it
 * follow the current user's change events. SetSimple unsubscribes and renders a given profile
 * once. Mesh combiners rerun only when some building or decoration actually switched state.
 */
using System.Linq;
using drataVio.models;
using drataVio.models.profiles;
using UnityEngine;

namespace town.environment
{
    public class EnvironmentController : MonoBehaviour
    {
        // Must be ordered
        private static readonly int[] SIDE_BY_MAIN_LEVEL = { 2, 4, 6, 8, 10, 14, 18, 22, 26, 30, 35, 40 };
        
        [SerializeField]
        private citizens.CitizenSystemController _citizenSystem;
        
        [SerializeField]
        private ShipConstruction _shipConstruction;

        [SerializeField]
        private GameObject _portShip;
        [SerializeField]
        private GameObject _seagull;
        [SerializeField]
        private GameObject _fishFx;

        [SerializeField]
        private SideBuilding[] sideBuildings;
        [SerializeField]
        private MeshCombiner sideBuildingMeshCombiner;

        [SerializeField]
        private ATownDecoration[] townDecorations;
        [SerializeField]
        private MeshCombiner townDecorationMeshCombiner;

        private bool _registered;

        public void Register()
        {
            // The guard prevents a second subscription to the same event.
            if (_registered) return;

            _registered = true;
            ChangeEventSource<User>.Changed += OnUserChanged;
        }

        public void SetSimple(IUserProfileable userProfileable, bool withCitizens)
        {
            if (_registered)
            {
                ChangeEventSource<User>.Changed -= OnUserChanged;
                _registered = false;
            }

            Refresh(userProfileable, withCitizens);
        }

        public void ShowCitizens(IUserProfileable userProfileable)
        {
            // Indexing requires a main entry; RefreshSideBuildings instead treats a missing one as
            // level 0.
            var mainLevel = userProfileable.builtBuildings["main"];

            // Check how many side buildings should be built and visible
            var level = SIDE_BY_MAIN_LEVEL.Count(ml => mainLevel >= ml);
            
            _citizenSystem.Show(userProfileable, level);
        }

        public void HideCitizens()
        {
            _citizenSystem.Hide();
        }

        private void OnUserChanged()
        {
            // Change events always refresh from Models.user with citizens shown.
            Refresh(Models.user, true);
        }

        private void Refresh(IUserProfileable userProfileable, bool withCitizens)
        {
            RefreshSideBuildings(userProfileable);

            if (withCitizens) ShowCitizens(userProfileable);
            else HideCitizens();

            RefreshTownDecoration(userProfileable);
        }

        private void RefreshSideBuildings(IUserProfileable profile)
        {
            profile.builtBuildings.TryGetValue("main", out var mainLevel);
            
            var needCombine = false;
            for (var i = 0; i < sideBuildings.Length; i++)
            {
                // sideBuildings can hold at most 12 entries, one per threshold.
                if (sideBuildings[i].SetStatus(mainLevel >= SIDE_BY_MAIN_LEVEL[i])) needCombine = true;
            }

            if (needCombine)
                sideBuildingMeshCombiner.Combine();
        }

        private void RefreshTownDecoration(IUserProfileable profile)
        {
            var needCombine = false;
            
            foreach (var decoration in townDecorations)
            {
                // Comparing the active state before and after MaybeShow shows whether the
                // decoration changed.
                var activeStatus = decoration.gameObject.activeSelf;
                decoration.MaybeShow(profile);

                if (activeStatus != decoration.gameObject.activeSelf) needCombine = true;
            }
            
            if(needCombine)
                townDecorationMeshCombiner.Combine();
        }
    }
}
