/*
 * Switches the main HUD's panels on and off from a HUDPart flag set and remembers the last set for
 * reading back. In Show, each panel is active exactly when its flag is in the given set.
 */
using System;
using prefabs.ui.hud;
using UnityEngine;
using static drataVio.core.Extensions;

namespace drataVio.scene.ui {

    internal static class HUDPartExtensions {
        /// <summary>
        /// True when p shares any bit with f; for a multi-flag f, one matching flag is enough.
        /// </summary>
        public static Boolean Has(this HUDPart p, HUDPart f) => (p & f) > 0;
    }
    
    public class MainHUD : MonoBehaviour {
        public        HudResources  resources;
        public        HudWares      wares;
        public        HudSidebar    sidebar;
        public        HudSteady     steady;
        public        HudGroupWarCountdown gwCountdown;
        public        HudGroupWarStandings gwStandings;
        /// <summary>
        /// NEXT_LIST toggles no panel in Show, so it only shows up in current.
        /// </summary>
        public static readonly HUDPart     STANDARD_VIEW = HUDPart.RESOURCES | HUDPart.WARES | HUDPart.SIDEBAR | HUDPart.NEXT_LIST | HUDPart.STEADY;

        private HUDPart _currentParts;
        
        public HUDPart current => _currentParts;
        
        public void Show(HUDPart parts) {
            resources.SetActive(parts.Has(HUDPart.RESOURCES));
            wares.SetActive(parts.Has(HUDPart.WARES));
            sidebar.SetActive(parts.Has(HUDPart.SIDEBAR));
            steady.SetActive(parts.Has(HUDPart.STEADY));
            gwCountdown.SetActive(parts.Has(HUDPart.GW_COUNTDOWN));
            gwStandings.SetActive(parts.Has(HUDPart.GW_STANDINGS));
            _currentParts = parts;
        }
        
        /// <summary>
        /// Visits only direct children: those with DisableDuringIntro are hidden during the intro
        /// and shown otherwise.
        /// </summary>
        private void PrepareIntroComponents(Transform parent, Boolean introActive) {
            foreach(Transform o in parent) {
                var s = o.GetComponent<DisableDuringIntro>();
                if(s) s.gameObject.SetActive(!introActive);
            }
        }
    }
}
