/*
 * Toggles Christmas scene decorations. It appears when given event data and swaps the death
 * overlay texture while visible. It shows a reward indicator once enough stars are collected, and
 * shows frosty while the map has a boss sector.
 */
using drataVio.models;
using UnityEngine;
using UnityEngine.UI;

using Debug = drataVio.core.Logger;

namespace scene {
	public class XmasHandler : MonoBehaviour {
    public GameObject rewardIndicator;
    public GameObject frosty;
    public DeathOverlay deathOverlay;
    public Texture2D deathOverlayTexture;

    private User.XmasEvent _event;

    void OnEnable() {
      // Only subscribed while active, so frosty reflects the map only from the next change after
      // showing.
      ChangeEventSource<Map>.Changed += OnMapChanged;
    }

    void OnDisable() {
      ChangeEventSource<Map>.Changed -= OnMapChanged;
    }

    public void SetData(User.XmasEvent e) {
      _event = e;
      if(_event == null) {
        Hide();
      } else {
        Show();
        AdjustRewardIndicator();
      }
    }

    public void SetVisible(bool visible) {
      if(visible) {
        Show();
      } else {
        Hide();
      }
    }

    private void Show() {
      // The guard means the overlay texture is swapped only on an actual hidden-to-visible change;
      // Hide resets it the same way.
      if(gameObject.activeSelf) {
        return;
      }

      gameObject.SetActive(true);
      deathOverlay.SetAlternativeTexture(deathOverlayTexture);
    }

    private void Hide() {
      if(!gameObject.activeSelf) {
        return;
      }

      gameObject.SetActive(false);
      deathOverlay.ResetTexture();
    }

    void AdjustRewardIndicator() {
      // Updated only from SetData: 7 of 10 stars hides the indicator, and 10 of 10 shows it.
      rewardIndicator.SetActive(_event.stars >= _event.starsNeeded);
    }

    private void OnMapChanged() {
      frosty.SetActive(Models.map.GetXmasBossSector() != null);
    }
	}
}
