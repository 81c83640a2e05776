/*
 * Switches the top-level HUD groups from a HUDView flag set. Show activates each group whose flag
 * is present, deactivates the rest and remembers the set, so Hide can clear selected flags. The
 * controller also starts a pan to a new battle-defence state and passes the map button state to
 * the main HUD's steady panel.
 */
using System;
using drataVio.models;
using drataVio.scene.ui;
using drataVio.town;
using UnityEngine;
using prefabs.ui.hud;
using static drataVio.core.Extensions;

namespace scene.ui {
    internal static class HUDViewExtensions {
        public static Boolean Has(this HUDView v, HUDView f) => (v & f) > 0;
    }
    
    public class HeadUpDisplayController : MonoBehaviour {
        public MainHUD   main;
        public GameObject battlePlay;
        public GameObject battleStart;
        public GameObject battleDefence;
        public GameObject map;
        public GameObject exitTown;
        public GameObject introUi;

        /// <summary>
        /// Starts as MAIN only, so a Hide called before any Show works from that set.
        /// </summary>
        private HUDView _views = HUDView.MAIN;

        public void Show(HUDView viewsToShow) {
            _views = viewsToShow;
            
            main.SetActive(viewsToShow.Has(HUDView.MAIN));
            battlePlay.SetActive(viewsToShow.Has(HUDView.PLAY));
            battleStart.SetActive(viewsToShow.Has(HUDView.START));
            battleDefence.SetActive(viewsToShow.Has(HUDView.DEFENSE));
            map.SetActive(viewsToShow.Has(HUDView.MAP));
            exitTown.SetActive(viewsToShow.Has(HUDView.EXIT_TOWN));
            introUi.SetActive(viewsToShow.Has(HUDView.INTRO));
        }

        /// <summary>
        /// Example: with MAIN|MAP shown, Hide(MAP) calls Show(MAIN).
        /// </summary>
        public void Hide(HUDView viewsToHide) => Show(_views & ~viewsToHide);
        public void HideAll() => Show(HUDView.NONE);
        public void ShowDefense() => transitions.Transitions.PanTo(new TownController.BattleDefenseState());

        public void SetToggleMapButton(ToggleMapButtonTarget state) => main.steady.SetToggleMapButtonImage(state);
    }
}
