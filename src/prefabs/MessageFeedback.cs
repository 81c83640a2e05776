/*
 * Shows a plain text message. SetData stores the text and an optional callback, and OnEnable runs
 * that callback each time the component is enabled, skipping it when it is null.
 */
using System;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    public sealed class MessageFeedback : AbstractFeedback
    {
        public Text text;
        private Action _callback;

        private void OnEnable()
        {
            if (_callback != null)
                _callback();
        }

        public void SetData(string message, Action callback)
        {
            text.text = message;
            _callback = callback;
        }
    }
}
