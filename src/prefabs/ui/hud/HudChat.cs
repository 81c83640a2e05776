/*
 * Toggles the chat page. A click closes the fullscreen page when chat is already showing;
 * otherwise it opens chat at its current channel.
 */
#region

using prefabs.chat;
using UnityEngine;
using scene.audio;

#endregion

namespace prefabs.ui.hud {
  public class HudChat : MonoBehaviour {
    public void OnClick() {
      Sound.BUTTON.Play();

      if (Fullscreen.IsShowing<ChatPageController>()) {
        Fullscreen.Hide();
        return;
      }

      Fullscreen.Show<ChatPageController>(p => {
        p.ShowCurrentChannel();
      });
    }
  }
}
