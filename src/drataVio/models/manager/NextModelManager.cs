/*
 * Keeps the progress count of the town's unit-battle build entry up to date. Init creates a single
 * instance that subscribes to Town.Changed. On each change, if no timer is running, it takes the
 * next unitBattle entry and starts an up timer from that entry's start time. Each tick recomputes
 * completed in proportion to elapsed time and fires a town change when the count moves. The timer
 * stops once the entry disappears or is fully completed. Views can also call UpdateCompleted to
 * refresh a model before display.
 */
using Models = drataVio.models.Models;
using NextEntry = drataVio.models.Town.NextEntry;
using drataVio.core;
using drataVio.models.types;
using Debug = UnityEngine.Debug;

namespace drataVio.models.manager
{
    public sealed class NextModelManager
    {
        private static NextModelManager _instance;

        private readonly UnitCompleter _battleUnitCompleter = new UnitCompleter();

        private NextModelManager()
        {
            Town.Changed += OnTownChanged;
        }

        public static void Init()
        {
            if (_instance != null)
            {
                Debug.LogWarning("NextModelManager::Init() already called");
                return;
            }
            _instance = new NextModelManager();
        }

        private void OnTownChanged()
        {
            // Only one entry is tracked at a time; town changes are ignored while a timer is
            // running.
            if (_battleUnitCompleter.IsRunning())
                return;
            NextEntry next = Models.town.GetNext(types.NextEntry.Clazz.unitBattle);
            if (next == null)
                return;
            _battleUnitCompleter.Start(next);
        }

        // call before displaying the model to calc the current completion amount
        public static void UpdateCompleted(NextEntry model)
        {
            UpdateCompleted(model, (App.ServerNow - model.dtStart).TotalSeconds);
        }

        private static void UpdateCompleted(NextEntry model, double passed)
        {
            double total = (model.dtEnd - model.dtStart).TotalSeconds;
            // Counts whole units done so far: num 10, a 100-second span and 35 seconds passed give
            // (int)(3.5) = 3. Once passed reaches total, the result is exactly num, which also
            // covers a zero-length span without dividing.
            model.completed = passed >= total ? model.num : (int) (model.num * passed/total);
        }

        private sealed class UnitCompleter
        {
            private int _nextID;
            private TimerController.UpTimer _unitTimer;

            public void Start(NextEntry model)
            {
                _nextID = model.nextID;
                _unitTimer = TimerController.RegisterUpTimer(model.dtStart, OnUnitComplete);
            }

            private void Stop()
            {
                _nextID = 0;
                TimerController.DeregisterTimer(_unitTimer);
            }

            public bool IsRunning()
            {
                // A zero nextID means idle, so this relies on real entry IDs being positive.
                return _nextID > 0;
            }

            private void OnUnitComplete(double passed)
            {
                NextEntry next;
                // If the town no longer lists the entry, the timer stops and the next town change
                // can pick up a new entry.
                if (!Models.town.next.TryGetValue(_nextID, out next))
                {
                    Stop();
                    return;
                }
                int completed = next.completed;
                UpdateCompleted(next, passed);
                if (next.completed != completed)
                {
                    // Town.MaybeFire returns the types to announce, and Models.MaybeFire then
                    // notifies the matching listeners.
                    Models.MaybeFire(Town.MaybeFire());
                }
                if (next.completed == next.num)
                {
                    Stop();
                }
            }
        }
    }
}
