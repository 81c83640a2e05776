/*
 * Rankings window. It keeps the current subpage in _page, sends Show calls to the hall-of-fame
 * subpage or the regular one, and offers setters for the title, countdown text and which shared
 * components are visible.
 */
using drataVio;
using drataVio.core;
using drataVio.models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.rankings
{
    public class RankingPageController : FullscreenWindow
    {
        private static readonly Vector2 defaultContentPosition = new Vector2(70, -45);
        private static readonly Vector2 centeredContentPosition = new Vector2(0, -45);

        public Text titleText;

        [Header("Basics")]
        public Text countdown;
        public RectTransform contentTx;

        [Header("Subpages")]
        public RankingPage ranking;
        public HofPage hof;        
        public HappeningPage happening;

        [Header("Components")]
        public Navigation nav;
        public Details details;
        public Preview preview;

        [Header("Hints")]
        public GameObject loadingHint;

        private ARankingPage _page;

        #region Public methods

        public void SetTitle(string title)
        {
            titleText.text = title;
        }

        public void ShowCurrent()
        {
            // Unity's bool test also treats a destroyed page as missing; the regular ranking
            // subpage is the default.
            if (!_page)
            {
                _page = ranking;
            }

            _page.Show();
        }
        
        public void ShowHappening()
        {
            // Shows the happening subpage without making it _page.
            happening.Show();
        }

        public void Show(drataVio.models.types.Ranking rankingToShow)
        {
            // Resets the subpage being left before switching, so _page must already be set, for
            // example by ShowCurrent.
            _page.ResetPage();

            if (rankingToShow.isHof)
            {
                _page = hof;
            }
            else
            {
                _page = ranking;
            }

            _page.Show(rankingToShow);
        }

        public void SetCountdownText(string text)
        {
            countdown.text = text;
        }

        public void SetActiveComponents(RankingComponent rankingComponents)
        {
            // Each component shows when its flag bit is set; e.g. Details|Description shows
            // details with its description, hides nav, selector and preview, and centres the
            // content at x 0, while including Navigation moves it to x 70.
            nav.SetActive((rankingComponents & RankingComponent.Navigation) > 0);
            details.SetActive((rankingComponents & RankingComponent.Details) > 0);
            details.description.SetActive((rankingComponents & RankingComponent.Description) > 0);
            details.yearMonthSelector.SetActive((rankingComponents & RankingComponent.YearMonthSelector) > 0);
            preview.SetActive((rankingComponents & RankingComponent.Preview) > 0);

            contentTx.anchoredPosition = (rankingComponents & RankingComponent.Navigation) > 0
                                             ? defaultContentPosition
                                             : centeredContentPosition;
        }

        #endregion
    }
}
