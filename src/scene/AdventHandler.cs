/*
 * Shows the advent button only when an advent event exists and at least one of its doors is
 * unlocked.
 */
using System.Linq;
using drataVio.core;
using drataVio.models;
using UnityEngine;
using UnityEngine.UI;

namespace scene
{
    public class AdventHandler : MonoBehaviour
    {
        public Button adventButton;

        public void SetData(User.AdventCalendarEvent e)
        {
            adventButton.SetActive(e != null && e.doors.Any(x => x.Value == User.AdventCalendarEvent.DoorStatus.UNLOCKED));
        }
    }
}
