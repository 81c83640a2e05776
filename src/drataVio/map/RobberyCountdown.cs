/*
 * Shows a countdown to an outpost sector's end time, hiding itself when there is no sector and
 * refreshing the text on each timer tick.
 */
using drataVio.core;
using drataVio.models;
using UnityEngine;
using UnityEngine.UI;

namespace drataVio.map
{
  public class RobberyCountdown : MonoBehaviour
  {
    public Text countdown;

    TimerController.Timer _timer;

    public void Init(Map.OutpostSector sector)
    {
      if (sector == null)
      {
        gameObject.SetActive(false);
        return;
      }

      gameObject.SetActive(true);

      // Drops any timer from an earlier Init so two timers never write to the same label.
      ClearTimer();

      countdown.text = Utilities.FormatTime(sector.dtEnd - App.ServerNow);
      
      _timer = TimerController.RegisterTimer(sector.dtEnd, OnCountdownTick, 1);
    }

    void OnCountdownTick(double remaining)
    {
      countdown.text = Utilities.FormatTime(remaining);
    }

    void ClearTimer()
    {
      if (_timer == null)
      {
        return;
      }

      TimerController.DeregisterTimer(_timer);
      
      _timer = null;
    }
  }
}
