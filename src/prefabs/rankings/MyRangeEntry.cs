/*
 * Base for the rows in MyRange. As a GetRanking.IRankProfileView it is called back through Accept
 * with a user or group profile, and it fills position, logo and score the same way for both;
 * subclasses extend these Visit methods.
 */
using drataVio.core.actions;
using drataVio.models.types;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.rankings
{
    public abstract class MyRangeEntry : MonoBehaviour, GetRanking.IRankProfileView
    {
        [Header("Position")]
        public Text position;
        public Image positionImage;

        [Header("Profile")]
        public Logo logo;
        public Text score;

        protected void SetPosition(int pos)
        {
            // Zero or a negative position shows "-"; e.g. 0 gives "-" and 1234 gives "1,234" in an
            // English culture.
            position.text = pos <= 0 ? "-" : pos.ToString("N0");
            positionImage.sprite = Ranking.GetPositionSprite(pos);
        }

        public virtual void Visit(GetRanking.UserRankProfile profile)
        {
            SetPosition(profile.position);
            logo.SetData(profile, true);
            score.text = profile.score.ToString("N0");
        }

        public virtual void Visit(GetRanking.GroupRankProfile profile)
        {
            SetPosition(profile.position);
            logo.SetData(profile, true);
            score.text = profile.score.ToString("N0");
        }
    }
}
