/*
 * Feeds the user's four seasonal event models to their handlers. After Start subscribes, every
 * User.Changed event refreshes them.
 */
using drataVio.models;
using UnityEngine;

namespace scene
{
    public class SpecialEventsController : MonoBehaviour
    {
        public EasterHandler easter;
        public XmasHandler xmas;
        public HalloweenHandler halloween;
        public AdventHandler advent;

        private void Start()
        {
            User.Changed += Refresh;
        }

        public void Refresh()
        {
            easter.SetData(Models.user.easterEvent);
            advent.SetData(Models.user.adventCalendarEvent);
            xmas.SetData(Models.user.xmasEvent);
            halloween.SetData(Models.user.halloweenEvent);
        }

        public void PrepareForIntro(bool introRunning)
        {
            // While the intro runs, every handler gets null instead of its event. Passing false
            // gives the same result as Refresh.
            easter.SetData(introRunning ? null : Models.user.easterEvent);
            advent.SetData(introRunning ? null : Models.user.adventCalendarEvent);
            xmas.SetData(introRunning ? null : Models.user.xmasEvent);
            halloween.SetData(introRunning ? null : Models.user.halloweenEvent);
        }
    }
}
