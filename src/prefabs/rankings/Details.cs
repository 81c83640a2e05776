/*
 * Detail view of a ranking. SetData shows the no-data hint when the list is empty, passes the
 * list, period index and chunk size to the scroller, and gives the entries around the player to
 * MyRange.
 */
using drataVio.core;
using drataVio.core.actions;
using drataVio.models.types;
using UnityEngine;

namespace prefabs.rankings
{
    public class Details : MonoBehaviour
    {
        public RankingScroller scroller;
        public Description description;
        public MyRange myRange;
        public YearMonthSelector yearMonthSelector;

        [Header("Hints")]
        public GameObject noDataHint;

        public void SetData(Ranking ranking, int yearMonthIndex, GetRanking.IRankProfile[] rankingData, int chunkSize, GetRanking.IRankProfile[] myRangeData)
        {
            noDataHint.SetActive(rankingData.Length == 0);

            scroller.SetData(ranking, yearMonthIndex, rankingData, chunkSize);
            myRange.SetData(myRangeData);
        }
    }
}
