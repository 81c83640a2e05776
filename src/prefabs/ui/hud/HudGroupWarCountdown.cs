/*
 * Counts down to the scheduled group war for a player who is in a group. Refresh decides
 * visibility: the widget shows only when no war is running and the war is either soon or the group
 * is registered. It then restarts a one-second timer towards groupWarSchedule.dt. Disabling the
 * object deregisters the timer.
 */
#region

using drataVio;
using drataVio.core;
using drataVio.map;
using drataVio.models;
using scene.audio;
using scene.transitions;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace prefabs.ui.hud {
  public class HudGroupWarCountdown : MonoBehaviour {
    public Text countdown;
    public GroupLogo logo;

    /// <summary>
    /// Kept so that a later Refresh or OnDisable can deregister this timer instead of leaving it
    /// updating the label.
    /// </summary>
    private TimerController.Timer _timer;

    private void OnDisable() {
      ClearTimer();
    }

    private void ClearTimer() {
      if (_timer != null) {
        TimerController.DeregisterTimer(_timer);
        _timer = null;
      }
    }

    private void OnCountdownTick(double remaining) {
      countdown.text = Utilities.FormatTime(remaining);
    }

    /// <summary>
    /// At zero, a registered group keeps the widget with "..." as a placeholder. An unregistered
    /// group hides it.
    /// </summary>
    private void OnCountdownDone() {
      if (Models.group.groupWarRegistration != null) {
        countdown.text = "...";
      } else {
        gameObject.SetActive(false);
      }
    }

    public void Refresh() {
      if (!Models.user.hasGroup || Models.group.groupWar != null) {
        gameObject.SetActive(false);
        return;
      }

      var registeredForWar = Models.group.groupWarRegistration != null;

      if (!Models.all.groupWarSchedule.soon && !registeredForWar) {
        gameObject.SetActive(false);
        return;
      }

      gameObject.SetActive(true);

      if (registeredForWar) {
        logo.SetActive(true);
        logo.SetData(Models.group, true);
      } else {
        logo.SetActive(false);
      }

      // The old timer is cleared first; otherwise repeated Refresh calls would leave several
      // timers writing the same label.
      ClearTimer();
      _timer = TimerController.RegisterTimer(Models.all.groupWarSchedule.dt, OnCountdownTick, 1,
        OnCountdownDone);
    }

    public void OnClick() {
      Sound.BUTTON.Play();
      Window.Show<GroupWarRegistrationPage>();

      // The registration window opens, and the view then switches instantly to the default map
      // state.
      Transitions.InstantTo(new MapState.Default());
    }
  }
}
