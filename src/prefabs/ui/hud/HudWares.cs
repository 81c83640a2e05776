/*
 * Shows the silver, cloth, amber and iron counts, but only while the map has any transports. Each
 * ware's container shows only when a transport exists under that ware's name. Refresh runs on town
 * or map model changes. It also launches a flyer for each ware that increased since the last
 * visible refresh.
 */
#region

using drataVio;
using drataVio.core;
using drataVio.models;
using drataVio.models.types;
using drataVio.scene.ui;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace prefabs.ui.hud {
  public sealed class HudWares : AResourceAnimator {
    public Text silver;
    public Text cloth;
    public Text amber;
    public Text iron;

    public ResourceFlyer silverFlyer;
    public ResourceFlyer clothFlyer;
    public ResourceFlyer amberFlyer;
    public ResourceFlyer ironFlyer;

    public GameObject silverContainer;
    public GameObject clothContainer;
    public GameObject amberContainer;
    public GameObject ironContainer;

    private Ware _prevWares;

    private void Awake() {
      // The listener is registered once in Awake for both town and map changes. Refresh is the
      // only code here that reactivates the object, so it has to keep running while the widget is
      // hidden.
      Models.AddListener(Models.Types.town | Models.Types.map, Refresh);
    }

    private void Refresh() {
      var town = Models.town;

      // With no transports, the widget hides and _prevWares is not updated. The next visible
      // refresh therefore compares against the older snapshot.
      if (Models.map.transports.Count == 0) {
        gameObject.SetActive(false);
        return;
      }

      gameObject.SetActive(true);

      silver.text = Utilities.ShortNum(town.wares.silver, false);
      // Each ware turns red once it reaches its cap, and stays white below it.
      silver.color = town.wares.silver < town.maxWares.silver ? Color.white : Color.red;
      silverContainer.SetActive(Models.map.transports.ContainsKey("silver"));
      cloth.text = Utilities.ShortNum(town.wares.cloth, false);
      cloth.color = town.wares.cloth < town.maxWares.cloth ? Color.white : Color.red;
      clothContainer.SetActive(Models.map.transports.ContainsKey("cloth"));
      amber.text = Utilities.ShortNum(town.wares.amber, false);
      amber.color = town.wares.amber < town.maxWares.amber ? Color.white : Color.red;
      amberContainer.SetActive(Models.map.transports.ContainsKey("amber"));
      iron.text = Utilities.ShortNum(town.wares.iron, false);
      iron.color = town.wares.iron < town.maxWares.iron ? Color.white : Color.red;
      ironContainer.SetActive(Models.map.transports.ContainsKey("iron"));

      // The check compares references. Only a new Ware object produces a difference to animate.
      if (_prevWares != null && !ReferenceEquals(town.wares, _prevWares)) {
        AnimateWares(town.wares - _prevWares);
      }

      _prevWares = town.wares;
    }

    private void AnimateWares(Ware ware) {
      // Only positive differences fly. For example, silver +20 with iron -5 launches only the
      // silver flyer.
      if (ware.silver > 0) AnimateResourceFlyer(silverFlyer, ware.silver);
      if (ware.amber > 0) AnimateResourceFlyer(amberFlyer, ware.amber);
      if (ware.iron > 0) AnimateResourceFlyer(ironFlyer, ware.iron);
      if (ware.cloth > 0) AnimateResourceFlyer(clothFlyer, ware.cloth);
    }

    public void OnOpenOutpostPageClick(string type) {
      scene.audio.Sound.BUTTON.Play();
      // The ware key bound to the button selects which type the outposts page shows.
      Fullscreen.Show<OutpostsPageController>(p => p.SetType(type));
    }
  }
}
