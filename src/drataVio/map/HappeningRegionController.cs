/*
 * Shows the state of the current happening on its map region. The region color and icon follow the
 * phase, and during warmup and active phases a countdown text counts down to the end time. The
 * display is re-evaluated only when the All model fires Changed while the component is enabled;
 * enabling alone does not refresh it. Clicks use the same phase checks to open a dialog, the
 * warmup window or the ranking page.
 */
using drataVio.models;
using UnityEngine;
using UnityEngine.UI;
using drataVio.core;
using prefabs;
using prefabs.rankings;

namespace drataVio.map
{
    public class HappeningRegionController : ARegionController
    {
        public GameObject icon;
        public Text countdown;

        /// <summary>
        /// Handle of the running countdown timer; it must be deregistered before being replaced so
        /// two timers never write the text.
        /// </summary>
        private TimerController.Timer _timer;

        private void OnEnable()
        {
            All.Changed += OnAllChanged;
        }

        private void OnDisable()
        {
            All.Changed -= OnAllChanged;
        }

        private void OnAllChanged()
        {
            Refresh(Models.all.happening);
        }

        private void Refresh(All.Happening happening)
        {
            // Any previous countdown is dropped first, whatever the new phase, so cooldown and
            // default modes leave no timer running.
            if (_timer != null)
            {
                TimerController.DeregisterTimer(_timer);
                _timer = null;
            }
            if (happening == null)
            {
                SetDisplayMode(DisplayMode.DEFAULT);
            }
            else if (happening.IsWarmup())
            {
                // Writes the text at once so it is not stale before the first timer tick, e.g.
                // dtEnd 90 seconds after ServerNow passes 90 to FormatTime.
                UpdateCountdown((happening.dtEnd - App.ServerNow).TotalSeconds);
                // Registers a timer toward dtEnd that calls UpdateCountdown; the handle is kept so
                // the next Refresh can deregister it.
                _timer = TimerController.RegisterTimer(
                    happening.dtEnd, UpdateCountdown, 1);
                SetDisplayMode(DisplayMode.WARMUP);
            }
            else if (happening.IsActive())
            {
                UpdateCountdown((happening.dtEnd - App.ServerNow).TotalSeconds);
                _timer = TimerController.RegisterTimer(
                    happening.dtEnd, UpdateCountdown, 1);
                SetDisplayMode(DisplayMode.ACTIVE);
            }
            else if (happening.IsCooldown())
            {
                // Cooldown changes only the color mode and starts no timer.
                SetDisplayMode(DisplayMode.COOLDOWN);
            }
            else
            {
                SetDisplayMode(DisplayMode.DEFAULT);
            }
        }

        private void SetDisplayMode(DisplayMode mode)
        {
            region.SetColor(mode.color);
            // The icon follows hasCountdown rather than hasIcon, so it shows only in warmup and
            // active modes.
            icon.SetActive(mode.hasCountdown);
        }

        private void UpdateCountdown(double remaining)
        {
            countdown.text = Utilities.FormatTime(remaining);
        }

        public void HandleClick()
        {
            var happening = Models.all.happening;
            // Quest progress is reported on every click, whatever the phase.
            Models.user.HandleClientQuestProgress(User.UserQuest.QuestObjective.ClientObjective.TEXAS);
            // If no phase check matches, the click does nothing beyond the quest report.
            if (happening == null)
            {
                Dialog.Ok(Models.i18n.Get("happening.inactive.title"), Models.i18n.Get("happening.inactive.text"));
            }
            else if (happening.IsWarmup())
            {
                Window.Show<HappeningWarmupPage>();
            }
            else if (happening.IsActive())
            {
                    Fullscreen.Show<RankingPageController>(p => p.ShowHappening());
            }
            else if (happening.IsCooldown())
            {
                    Fullscreen.Show<RankingPageController>(p => p.ShowHappening());
            }
        }

        /// <summary>
        /// Fixed presets for the four display modes; the private setters mean values are set only
        /// in these initializers. Unset flags stay false, so DEFAULT has neither icon nor
        /// countdown.
        /// </summary>
        private class DisplayMode
        {
            public static DisplayMode DEFAULT = new DisplayMode
            {
                color = MapColors.happeningDefault
            };
            public static DisplayMode WARMUP = new DisplayMode
            {
                color = MapColors.happeningWarmup,
                hasIcon = true,
                hasCountdown = true
            };
            public static DisplayMode ACTIVE = new DisplayMode
            {
                color = MapColors.happeningActive,
                hasIcon = true,
                hasCountdown = true
            };
            public static DisplayMode COOLDOWN = new DisplayMode
            {
                color = MapColors.happeningCooldown,
                hasIcon = true
            };

            public Color color { get; private set; }
            public bool hasIcon { get; private set; }
            public bool hasCountdown { get; private set; }
        }
    }
}
