/*
 * Ranking tab bar. A click plays the sound, looks up the Ranking for the item's type in
 * Ranking.types and asks the page to show it. SetActiveNavItem turns on only the item whose type
 * matches.
 */
using drataVio.models.types;
using scene.audio;
using UnityEngine;

namespace prefabs.rankings
{
    public class Navigation : MonoBehaviour
    {
        public RankingPageController page;
        public RankingNavItem[] navItems;

        public void OnNavClick(RankingNavItem navItem)
        {
            Sound.BUTTON.Play();

            var ranking = Ranking.types[navItem.type];
            page.Show(ranking);
        }

        public void SetActiveNavItem(Ranking ranking)
        {
            foreach (var navItem in navItems)
            {
                navItem.SetState(navItem.type == ranking.type);
            }
        }
    }
}
