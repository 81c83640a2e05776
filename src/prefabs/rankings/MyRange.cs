/*
 * Lists the entries around the player's own user or group. The matching entry goes into the
 * highlighted myRangeMe slot, the others fill myRangeOthers in order, and unused slots are hidden.
 * The no-group hint shows only when the user has no group and no own entry appears.
 */
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using prefabs.group;
using scene.audio;
using UnityEngine;

namespace prefabs.rankings
{
    public class MyRange : MonoBehaviour
    {
        public MyRangeEntry myRangeMe;
        public MyRangeEntry[] myRangeOthers;

        [Header("Hints")]
        public GameObject noGroupHint;

        public void SetData(GetRanking.IRankProfile[] data)
        {
            myRangeMe.SetActive(false);
            noGroupHint.SetActive(!Models.user.hasGroup);

            int others = 0;
            for (var i = 0; i < data.Length; i++)
            {
                if (GetRankingHelpers.IsMyUserOrGroup(data[i]))
                {
                    myRangeMe.SetActive(true);
                    noGroupHint.SetActive(false);
                    // Puts the own row at its index in data among its siblings; e.g. with three
                    // entries and the own one second, myRangeOthers[0] gets data[0], myRangeMe
                    // sits at sibling index 1 and myRangeOthers[1] gets data[2].
                    myRangeMe.transform.SetSiblingIndex(i);
                    data[i].Accept(myRangeMe);
                }
                else
                {
                    myRangeOthers[others].SetActive(true);
                    data[i].Accept(myRangeOthers[others]);
                    ++others;
                }
            }

            for (; others < myRangeOthers.Length; ++others)
            {
                myRangeOthers[others].SetActive(false);
            }
        }

        #region Button Events

        public void OnFindMCClick()
        {
            Sound.BUTTON.Play();

            Fullscreen.Show<GroupPageController>(page => page.ShowSearch());
        }

        #endregion
    }
}
