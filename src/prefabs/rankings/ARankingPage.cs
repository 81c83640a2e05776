/*
 * Base for the pages a RankingPageController switches between. Each page implements showing
 * itself, showing itself for a given ranking, and resetting its own subscriptions or timers.
 */
using UnityEngine;
using drataVio.models.types;

namespace prefabs.rankings
{
    public abstract class ARankingPage : MonoBehaviour
    {
        public RankingPageController parent;

        public abstract void Show();
        public abstract void Show(Ranking ranking);
        public abstract void ResetPage();
    }
}
