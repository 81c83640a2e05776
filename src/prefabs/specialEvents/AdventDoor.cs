/*
 * One advent calendar door, which tints its label by door status and enables its button only while
 * the door is unlocked.
 */
using System.Collections.Generic;
using drataVio.models;
using models;
using UnityEngine;
using UnityEngine.UI;
using DoorStatus = drataVio.models.User.AdventCalendarEvent.DoorStatus;

namespace prefabs.specialEvents
{
    public class AdventDoor : MonoBehaviour
    {
        /// <summary>
        /// Used by AdventPage as the key into the event's doors and as the claimed day.
        /// </summary>
        public int day;
        public Text display;
        public Button button;

        private static readonly Dictionary<DoorStatus, Color> doorStatusToColor = new Dictionary<DoorStatus, Color>
        {
            {DoorStatus.LOCKED, BraretiaColor.TRUE_WHITE_A64},
            {DoorStatus.UNLOCKED, BraretiaColor.RED},
            {DoorStatus.OPENED, BraretiaColor.BLUE},
            {DoorStatus.PASSED, BraretiaColor.WHITE}
        };

        public void SetStatus(DoorStatus status)
        {
            display.color = doorStatusToColor[status];
            // Toggles the Button component itself, not its interactable flag.
            button.enabled = status == DoorStatus.UNLOCKED;
        }
    }
}
