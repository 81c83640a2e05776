/*
 * Message list for one channel. It appends broadcast messages of that channel and follows them
 * only if the reader was at the end; otherwise it animates a scroll-down button. OnEod and
 * OnNotEod from the base scroller keep _eod and that button in step.
 */
using drataVio.core;
using drataVio.models.chat;
using drataVio.models.types;
using UnityEngine;
using UnityEngine.UI;
using Chat = drataVio.models.types.Chat;

namespace prefabs.chat
{
    public sealed class ChatScroller : InfiniteScroller<Message>
    {
        #region public fields

        public Button scrollDownButton;
        public Animator scrollDownButtonAnimator;

        #endregion

        #region private fields

        private Chat.Channel _channel;
        /// <summary>
        /// True while the list is scrolled to its end.
        /// </summary>
        private bool _eod;

        #endregion

        #region lifecycle and callbacks

        /// <summary>
        /// Subscribes only while enabled, so a hidden scroller never receives messages.
        /// </summary>
        protected override void OnEnable()
        {
            drataVio.models.chat.Chat.OnBroadcast += OnChatMessage;
        }

        protected override void OnDisable()
        {
            drataVio.models.chat.Chat.OnBroadcast -= OnChatMessage;
        }

        public void SetData(Chat.Channel channel, Message[] data)
        {
            // The channel is stored before the rows are set, so later broadcasts are filtered
            // against it.
            _channel = channel;
            SetData(data);
            ScrollDown();
        }

        private void OnChatMessage(Message msg)
        {
            if (msg.chatType != _channel)
            {
                return;
            }

            // Taken before AddData so the choice reflects where the reader was before the new row
            // arrived.
            var wasEod = _eod;
            AddData(msg);
            if (wasEod)
            {
                ScrollDown();
            }
            else
            {
                // Reader is scrolled up: the button pulses instead of the view jumping.
                scrollDownButtonAnimator.SetBool("animate", true);
            }
        }

        #endregion

        #region overrides

        protected override void OnEod()
        {
            _eod = true;
            scrollDownButtonAnimator.SetBool("animate", false);
            // At the end the button stops pulsing and is hidden.
            scrollDownButton.SetActive(false);
        }

        protected override void OnNotEod()
        {
            _eod = false;
            // Shows the button only if it is not already active.
            if (!scrollDownButton.isActiveAndEnabled)
            {
                scrollDownButton.SetActive(true);
            }
        }

        #endregion
    }
}
