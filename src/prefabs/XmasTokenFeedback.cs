/*
 * Feedback for an XmasTokenEvent. It states the event's star count and how many stars are still
 * needed, or that the goal is reached, then activates itself so the sound plays.
 */
using drataVio.core.serverEvent;
using drataVio.models;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    public class XmasTokenFeedback : AbstractFeedback<XmasTokenEvent>
    {
        public Text text;

        private XmasTokenEvent _event;

        private void OnEnable()
        {
            Sound.FEEDBACK.Play();
        }

        public override AbstractFeedback InitFromEvent(XmasTokenEvent e)
        {
            Init(e);
            return this;
        }

        private void Init(XmasTokenEvent e)
        {
            _event = e;
            // With starsNeeded 10 and stars 7, needed is 3 and the plural number text is used; a
            // value of 0 or less selects xmasEvent.ready.
            int needed = Models.user.xmasEvent.starsNeeded - Models.user.xmasEvent.stars;
            string neededText;

            if (needed > 0)
            {
                neededText = Models.i18n.Get("xmasEvent.needed", "needed", GetStarsText(needed, StarsType.NUMBER));
            }
            else
            {
                neededText = Models.i18n.Get("xmasEvent.ready");
            }
            text.text = Models.i18n.Get("xmasEvent.text", "title", Models.i18n.Get("xmasEvent.title").Bold(), "stars", GetStarsText(_event.xmasStars, StarsType.ARTICLE), "needed", neededText);
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Picks the singular wording for one star: an article phrase or a number phrase.
        /// </summary>
        private enum StarsType {
            ARTICLE, NUMBER
        }

        private string GetStarsText(int num, StarsType starsType)
        {
            if (num == 1)
            {
                if (starsType == StarsType.ARTICLE)
                {
                    return Models.i18n.Get("xmasEvent.stars.article");
                }
                return Models.i18n.Get("xmasEvent.stars.number.sg");
            }
            // Every count other than 1, including 0, takes the plural form with num filled in.
            return Models.i18n.Get("xmasEvent.stars.number.pl", "num", num);
        }
    }
}
