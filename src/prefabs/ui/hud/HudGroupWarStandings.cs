/*
 * Shows a running group war: the time left plus each side's logo and points. Refresh hides the
 * widget when there is no groupWar. Otherwise it replaces the one-second countdown timer and fills
 * in the labels.
 */
#region

using System;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using prefabs.group;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace prefabs.ui.hud {
  public class HudGroupWarStandings : MonoBehaviour {
    public Text warCountdown;
    public Logo myLogo;
    public Text myPoints;
    public Logo opponentLogo;
    public Text opponentPoints;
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

    private void OnWarTick(double remaining) {
      warCountdown.text = Utilities.FormatTime(remaining);
    }

    public void Refresh() {
      var gw = Models.group.groupWar;
      if (gw == null) {
        gameObject.SetActive(false);
        return;
      }

      gameObject.SetActive(true);
      ClearTimer();
      // The end time is derived from the start time. For example, a start at 12:00 with
      // groupWarMaxDuration 3600 counts down to 13:00.
      var end = gw.dtStart + TimeSpan.FromSeconds(Models.con.game.groupWarMaxDuration);
      _timer = TimerController.RegisterTimer(end, OnWarTick, 1);
      myLogo.SetData(Models.group);
      myPoints.text = gw.points.ToString("N0");
      opponentLogo.SetData(gw.opponent);
      opponentPoints.text = gw.opponentPoints.ToString("N0");
    }

    public void OnClick() {
      // The war ID is read at click time, and the overview page opens only after GetGroupWarInfo
      // returns its result.
      new GetGroupWarInfo(Models.group.groupWar.warID).Run(result => {
        Fullscreen.Show<GroupWarOverviewPageController>(p => {
          p.Init(result.warInfo);
        });
      });
    }
  }
}
