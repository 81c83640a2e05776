/*
 * World-space label on a building that shows either its level or upgrade progress with an upgrade
 * icon, with a larger font cap for the level.
 */
using drataVio.core;
using drataVio.models.types;
using UnityEngine;
using UnityEngine.UI;

namespace town.building {
    public class BuildingUIHandler : MonoBehaviour {
        const int INFO_LEVEL_FONTSIZE = 60;
        const int INFO_UPGRADE_FONTSIZE = 40;
        
        public Text info;
        public Image upgrade;

        void Awake() {
            // Faces the main camera once on creation, then turns half a turn about its up axis.
            transform.LookAt(Camera.main.transform);
            transform.Rotate(Vector3.up, -180f);
        }

        public void ShowLevel(int level) {
            // With the setting off, the whole label is hidden.
            if (!Settings.BUILDING_LEVEL.IsEnabled()) {
                Hide();
                return;
            }
            info.resizeTextMaxSize = INFO_LEVEL_FONTSIZE;
            // Level 0 shows an empty label rather than 0.
            info.text = level == 0 ? string.Empty : level.ToString();
            info.SetActive(true);
            upgrade.SetActive(false);
        }

        public void Upgrade(double progress) {
            info.resizeTextMaxSize = INFO_UPGRADE_FONTSIZE;
            
            info.text = progress.ToString("P0");
            info.SetActive(true);
            upgrade.SetActive(true);
        }

        public void Hide() {
            info.SetActive(false);
            upgrade.SetActive(false);
        }
    }
}
