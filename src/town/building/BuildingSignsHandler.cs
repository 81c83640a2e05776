/*
 * Floating sign set above a building: build, upgrade and progress indicators plus a resource sign
 * with its icon. BuildingController creates and places it, sets the resource icon and click
 * callback, refreshes the indicators on town changes, and feeds it upgrade progress. A click on
 * the resource sign goes to the callback; any other click opens the building's upgrade page.
 */
using System;
using drataVio.core;
using drataVio.models.types;
using prefabs;
using prefabs.ui;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace town.building {
    public class BuildingSignsHandler : MonoBehaviour, IPointerClickHandler {
        public Animator buildableSign;
        public ParticleSystem upgradableSign;
        public Animator progressSign;
        public Text progressText;
        public Animator resourceSign;
        public MeshRenderer meshRenderer;
        public SpriteRenderer resourceRenderer;

        private Action<Vector2> _clickCallback;
        private string _buildingType;

        public void Init(string buildingType, Vector3 position) {
            _buildingType = buildingType;
            transform.localPosition = position;
        }

        public void SetResourceTexture(string resourceName) {
            // Looks the icon up by resource name.
            resourceRenderer.sprite = scene.ResourceHolder.resourcesGoldNamed[resourceName];
        }

        public void SetResourceClickCallback(Action<Vector2> callback) {
            _clickCallback = callback;
        }

        public void OnPointerClick(PointerEventData eventData) {
            // A click counts for the resource only when the raycast hit the resource sign object
            // itself and a callback is set; otherwise it falls through to the upgrade page.
            if (eventData.pointerCurrentRaycast.gameObject == resourceSign.gameObject && _clickCallback != null) {
                // Passes the screen position where the press began.
                _clickCallback(eventData.pressPosition);

            }
            else {
                Window.Show<BuildingUpgradePage>(p => p.SetType(_buildingType));
            }
        }

        public void Refresh(bool buildable, bool upgradable, bool hasNext) {
            buildableSign.SetActive(buildable);
            upgradableSign.SetActive(upgradable);
            progressSign.SetActive(hasNext);
            // Lifts the resource sign above the others while a build or progress sign is shown;
            // otherwise it sits at the local origin.
            resourceSign.transform.localPosition = hasNext || buildable ? new Vector3(0, 4, 0.5f) : Vector3.zero;
        }

        public void HideAll() {
            buildableSign.SetActive(false);
            upgradableSign.SetActive(false);
            progressSign.SetActive(false);
            resourceSign.SetActive(false);
        }

        public void Progress(double progress) {
            // P0 gives a whole percentage, e.g. 0.756 becomes 76 with the culture's percent sign.
            progressText.text = progress.ToString("P0");
        }
    }
}
