/*
 * Shows one guide message at a time. Show activates the guide, hides all messages and shows the
 * one matching the requested position; the button sends Continue to the intro controller. Init
 * restores full opacity, since Fade can leave the guide invisible.
 */
using UnityEngine;
using scene.audio;
using UnityEngine.UI;
using drataVio.core;
using System;

namespace prefabs.intro
{
    public class IntroGuide : MonoBehaviour
    {
        [SerializeField] private CanvasGroup _display;
        [SerializeField] private Button _btn;
        [SerializeField] private IntroMessage[] _messages;

        public void Show(string text, IntroMessage.MsgPosition position)
        {
            gameObject.SetActive(true);
            var introMessage = HideMessagesAndGetCurrent(position);
            introMessage.Show(text);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void Fade(float progress)
        {
            // Goes from alpha 1 at progress 0 to alpha 0 at progress 1.
            _display.alpha = Mathf.Lerp(1, 0f, progress);
        }

        public void Init()
        {
            _display.alpha = 1f;
            HideMessages();
            gameObject.SetActive(false);
        }

        public void OnButtonClick()
        {
            Sound.BUTTON.Play();
            scene.Controllers.intro.Continue();
        }

        private IntroMessage HideMessagesAndGetCurrent(IntroMessage.MsgPosition position)
        {
            HideMessages();
            // Returns the first message whose position matches.
            return Array.Find(_messages, (e) => e.Position == position);
        }

        private void HideMessages()
        {
            Array.ForEach(_messages, (e) => e.SetActive(false));
        }
    }
}
