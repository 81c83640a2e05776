/*
 * Feedback for an XmasRewardEvent: the icon and text come from RewardFeedbackHelper with the
 * xmasEvent key prefix, then it activates itself so the sound plays.
 */
using drataVio.core.serverEvent;
using drataVio.models;
using drataVio.models.types;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    public sealed class XmasRewardFeedback : AbstractFeedback<XmasRewardEvent>
    {
        public Text text;
        public Image image;

        private void OnEnable()
        {
            Sound.FEEDBACK.Play();
        }

        public override AbstractFeedback InitFromEvent(XmasRewardEvent e)
        {
            Init(e);
            return this;
        }

        private void Init(XmasRewardEvent e)
        {
            image.sprite = RewardFeedbackHelper.GetSprite(e.clazz, e.type);
            // If the helper fails, the image gets the empty sprite and the text is empty.
            text.text = RewardFeedbackHelper.GetText("xmasEvent", e.clazz, e.type, e.num);
            gameObject.SetActive(true);
        }
    }
}
