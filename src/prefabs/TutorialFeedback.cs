/*
 * Shows a tutorial step's text and activates itself; the step's noSound flag decides whether the
 * feedback sound plays.
 */
using drataVio.tutorial;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    public sealed class TutorialFeedback : AbstractFeedback
    {
        public Text text;

        private ATutorialStep _step;

        private void OnEnable()
        {
            if (_step != null && !_step.noSound)
                Sound.FEEDBACK.Play();
        }

        public void SetData(ATutorialStep step)
        {
            // Stored before activation so OnEnable reads this step's noSound flag.
            _step = step;
            text.text = _step.text;
            gameObject.SetActive(true);
        }
    }
}
