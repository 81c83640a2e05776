/*
 * Handles the offense, PvP, shop and map-toggle buttons. It also swaps the toggle button's sprite
 * between the town and map images.
 */
#region

using scene;
using scene.audio;
using drataVio.scene.ui;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace prefabs.ui.hud {
  public sealed class HudSteady : MonoBehaviour {
    public Image toggleMapButtonImage;
    public Sprite mapSprite;
    public Sprite townSprite;
    /// <summary>
    /// This field is static, so the last chosen sprite is shared by all instances. It survives into
    /// a new HUD instance, where SetOldSprite can restore it.
    /// </summary>
    private static Sprite oldSprite;

    public void OnOffenseClick() {
      Sound.BUTTON.Play();
      Window.Show<RecruitUnitsPage>();
    }

    public void OnPvpClick() {
      Sound.BUTTON.Play();
      GameController.instance.ShowPvPDetails();
    }

    public void OnShopClick() {
      Sound.BUTTON.Play();
      Fullscreen.Show<shop.Shop>(p => {
        p.ShowPage("inventory");
      });
    }

    /// <summary>
    /// Any open window is closed before the map is toggled.
    /// </summary>
    public void OnToggleMapClick() {
      Window.Hide();
      GameController.instance.ToggleMap();
    }

    public void SetToggleMapButtonImage(ToggleMapButtonTarget target) {
      // The TOWN target shows townSprite; any other target shows mapSprite.
      var nextSprite = target == ToggleMapButtonTarget.TOWN ? townSprite : mapSprite;
      toggleMapButtonImage.sprite = nextSprite;
      oldSprite = nextSprite;
    }

    public void SetOldSprite() {
      // Before SetToggleMapButtonImage has ever run, this falls back to mapSprite.
      toggleMapButtonImage.sprite = oldSprite ?? mapSprite;
    }
  }
}
