/*
 * Scene-side Halloween theming. SetData shows or hides this GameObject depending on whether a
 * Halloween event exists. Showing turns on the camera overlay and puts Halloween textures on the
 * tile and floor materials. Hiding restores the default textures. The active-state guards make
 * each texture swap happen once per transition. While enabled, each map change shows the scarecrow
 * if a Halloween boss sector exists. The reward indicator appears when any one of the three
 * collectibles reaches its target.
 */
using drataVio.core;
using drataVio.models;
using prefabs.specialEvents;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

namespace scene
{
    public class HalloweenHandler : MonoBehaviour
    {
        public Transform rewardIndicator;

        /// <summary>
        /// Changing a Material's mainTexture affects every renderer that shares that material, not
        /// just this object.
        /// </summary>
        public Material tilesMat;
        public Texture2D defaultTileTexture;
        public Texture2D halloweenTileTexture;

        public Material floorMat;
        public Texture2D defaultFloorTexture;
        public Texture2D halloweenFloorTexture;

        public ScreenOverlay cameraMask;
        public GameObject scarecrow;

        private User.HalloweenEvent _event;

        private void OnEnable()
        {
            Map.Changed += OnMapChanged;
        }

        private void OnDisable()
        {
            Map.Changed -= OnMapChanged;
        }

        public void SetData(User.HalloweenEvent e)
        {
            _event = e;

            if (_event == null)
            {
                Hide();
            }
            else
            {
                Show();
                AdjustRewardIndicator();
            }
        }

        public void SetVisible(bool visible)
        {
            if (visible) Show();
            else Hide();
        }

        private void Show()
        {
            // Returns early when already active, so the overlay and textures are set only on a
            // real transition.
            if (gameObject.activeSelf) return;
            gameObject.SetActive(true);
            SetCameraMask(true);
            tilesMat.mainTexture = halloweenTileTexture;
            floorMat.mainTexture = halloweenFloorTexture;
            
        }

        private void Hide()
        {
            // Returns early when already inactive. Default textures are restored only when the
            // object actually turns off.
            if (!gameObject.activeSelf) return;
            gameObject.SetActive(false);
            SetCameraMask(false);
            tilesMat.mainTexture = defaultTileTexture;
            floorMat.mainTexture = defaultFloorTexture;
        }

        private void SetCameraMask(bool active)
        {
            cameraMask.enabled = active;
        }

        private void AdjustRewardIndicator()
        {
            // Shown when bats, spiders or pumpkins reach their own target; one is enough.
            rewardIndicator.SetActive(_event.bats >= _event.batsNeeded ||
                                      _event.spiders >= _event.spidersNeeded ||
                                      _event.pumpkins >= _event.pumpkinsNeeded);
        }

        private void OnMapChanged()
        {
            // The scarecrow is shown only while the map still has a Halloween boss sector.
            scarecrow.SetActive(Models.map.GetHalloweenBossSector() != null);
        }
    }
}
