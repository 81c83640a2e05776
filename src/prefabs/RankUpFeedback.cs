/*
 * Feedback for a rank-up: shows the rank's icon, a header with the new rank and the reward, then
 * activates itself so the sound plays.
 */
using drataVio.core.serverEvent;
using drataVio.models;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    public sealed class RankUpFeedback : AbstractFeedback<RankUpEvent>
    {
        public Image rankIcon;
        public Text header;
        public Text reward;

        private void OnEnable()
        {
            Sound.FEEDBACK.Play();
        }

        public override AbstractFeedback InitFromEvent(RankUpEvent e)
        {
            SetData(e.newRank);
            return this;
        }

        private void SetData(int newRank)
        {
            rankIcon.sprite = Models.con.GetRankSprite(newRank);
            header.text = Models.i18n.Get("rankUp.header", "rank", newRank);
            // The reward is 20 per rank, so rank 3 shows 60.
            reward.text = "" + (20 * newRank);
            gameObject.SetActive(true);
        }
    }
}
