/*
 * Highlighted own row: after the shared fields it shows the rank sprite for a user and hides the
 * rank image for a group, so a group never keeps a user's rank image.
 */
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.rankings
{
    public class MyRangeMe : MyRangeEntry
    {
        [Header("Rank")]
        public Image rankImage;

        public override void Visit(GetRanking.UserRankProfile profile)
        {
            base.Visit(profile);
            rankImage.SetActive(true);
            rankImage.sprite = Models.con.GetRankSprite(profile.rank);
        }

        public override void Visit(GetRanking.GroupRankProfile profile)
        {
            base.Visit(profile);
            rankImage.SetActive(false);
        }
    }
}
