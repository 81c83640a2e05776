/*
 * Navigation item tagged with the Ranking.Type it opens.
 */
using drataVio.models.types;

namespace prefabs.rankings
{
    public class RankingNavItem : FullscreenNavItem
    {
        public Ranking.Type type;
    }
}
