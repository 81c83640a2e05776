/*
 * Scene-side Easter marker. SetData shows or hides this GameObject depending on whether an Easter
 * event exists. When the event exists, it sets the reward animator flag once enough eggs are
 * collected. While the object is enabled, each map change shows the bunny if an Easter boss sector
 * exists. Hiding unsubscribes from map changes.
 */
using drataVio.core;
using drataVio.models;
using prefabs.specialEvents;
using UnityEngine;

namespace scene
{
    public class EasterHandler : MonoBehaviour
    {
        public Animator rewardIndicator;
        public GameObject bunny;

        private User.EasterEvent _event;
        
        private void OnEnable()
        {
            Map.Changed += OnMapChanged;
        }

        private void OnDisable()
        {
            Map.Changed -= OnMapChanged;
        }

        public void SetData(User.EasterEvent e)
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
            // Skips SetActive when the object is already in the requested state.
            if (gameObject.activeSelf) return;
            gameObject.SetActive(true);
        }

        private void Hide()
        {
            if (!gameObject.activeSelf) return;
            gameObject.SetActive(false);
        }

        private void AdjustRewardIndicator()
        {
            // The flag turns true once eggs reach eggsNeeded and false otherwise.
            rewardIndicator.SetBool("OpenTheKekLoop", _event.eggs >= _event.eggsNeeded);
        }

        private void OnMapChanged()
        {
            // The bunny is shown only while the map still has an Easter boss sector.
            bunny.SetActive(Models.map.GetEasterBossSector() != null);
        }
    }
}
