/*
 * Chat page that ties the channel tabs, the message scroller, the system-message banner and the
 * input together. ShowChannel is the central redraw: it records the channel, then updates
 * overlays, nav, title, banner and history in turn. While enabled it listens to user changes (ban
 * overlay), chat broadcasts (group notifier and system banner) and the global-chat setting
 * (inactive pane).
 */
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.chat;
using drataVio.models.types;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Chat = drataVio.models.types.Chat;

namespace prefabs.chat
{
    public class ChatPageController : FullscreenWindow
    {
        #region public fields

        public Text titleText;

        [Header("Navigation")]
        public ChatNavigation navigation;

        [Header("Send Message")]
        public InputField message;
        public Button sendButton;

        [Header("Messages")]
        public ChatScroller chatScroller;
        public GameObject systemMessageContainer;
        public Text systemMessage;

        [Header("Overlays and Hints")]
        public GameObject inactivePane;
        public GameObject bannedOverlay;
        public GameObject mcNotifier;

        #endregion

        #region fields

        /// <summary>
        /// Starts on the language channel; ShowCurrentChannel reopens whichever channel was last
        /// shown.
        /// </summary>
        private Chat.Channel _currentChannel = Chat.Channel.lang;

        /// <summary>
        /// Pending timer that re-reads the system message; at most one is registered at a time.
        /// </summary>
        private TimerController.Timer _systemMessageTimer;

        #endregion

        #region callbacks

        void OnEnable()
        {
            User.Changed += OnUserChanged;
            drataVio.models.chat.Chat.OnBroadcast += OnChatMessage;
            Settings.CHAT_GLOBAL.Changed += OnChatSettingChanged;
        }

        void OnDisable()
        {
            User.Changed -= OnUserChanged;
            drataVio.models.chat.Chat.OnBroadcast -= OnChatMessage;
            Settings.CHAT_GLOBAL.Changed -= OnChatSettingChanged;
        }

        #endregion

        #region public methods

        public void ShowCurrentChannel()
        {
            ShowChannel(_currentChannel);
        }

        public void ShowChannel(Chat.Channel channel)
        {
            _currentChannel = channel;

            // Opening the group channel clears its unread notifier.
            if (mcNotifier.activeSelf && _currentChannel == Chat.Channel.group)
            {
                mcNotifier.SetActive(false);
            }

            // Passes true when the global-chat setting is off.
            MaybeSetInactivePane(_currentChannel, !Settings.CHAT_GLOBAL.IsEnabled());
            navigation.SetActiveNavItem(_currentChannel);

            SetTitle();
            MaybeShowSystemMessage();
            FillWithHistory();
        }

        #endregion

        #region private methods

        private void SetTitle()
        {
            // Key is built from the enum name, e.g. "chat.channel.lang".
            titleText.text = Models.i18n.Get("chat.channel." + _currentChannel);
        }

        private void FillWithHistory()
        {
            chatScroller.SetData(_currentChannel, drataVio.models.chat.Chat.GetChannelMessages(_currentChannel).ToArray());
        }

        private void MaybeShowSystemMessage()
        {
            SetSystemMessage(drataVio.models.chat.Chat.GetCurrentSystemMessage());
        }

        /// <summary>
        /// Any pending timer is dropped first so re-showing never stacks timers; a null message
        /// hides the banner and stops here. Otherwise a timer with the message's dt calls
        /// MaybeShowSystemMessage again to re-read the current one.
        /// </summary>
        private void SetSystemMessage(Message msg)
        {
            if (_systemMessageTimer != null)
            {
                TimerController.DeregisterTimer(_systemMessageTimer);
                _systemMessageTimer = null;
            }

            systemMessageContainer.SetActive(msg != null);
            if (msg == null)
            {
                return;
            }

            systemMessage.text = msg.message;
            _systemMessageTimer = TimerController.RegisterTimer(msg.dt, MaybeShowSystemMessage);
        }

        private void MaybeSetInactivePane(Chat.Channel channel, bool enabled)
        {
            // Only the global and language channels can be covered; other channels never show the
            // pane.
            bool OverlayIsActive = (channel == Chat.Channel.global || channel == Chat.Channel.lang);
            inactivePane.SetActive(OverlayIsActive && enabled);
        }

        #endregion

        #region event handlers

        void OnUserChanged()
        {
            bannedOverlay.SetActive(Models.user.bannedFromChat);
        }

        void OnChatMessage(Message msg)
        {
            // A group message while another channel is open turns the notifier on if it is off; a
            // system message updates the banner. Other messages are left to ChatScroller.
            if (_currentChannel != Chat.Channel.group && msg.chatType == Chat.Channel.group && !mcNotifier.gameObject.activeSelf)
            {
                mcNotifier.SetActive(true);
            }
            else if (msg.chatType == Chat.Channel.system)
            {
                SetSystemMessage(msg);
            }
        }

        void OnChatSettingChanged(bool isEnabled)
        {
            // Same inverted flag as in ShowChannel: the pane shows when the setting is off.
            MaybeSetInactivePane(_currentChannel, !isEnabled);
        }

        #endregion

        #region on-click methods

        public void OnSubmitMessageClick()
        {
            // Whitespace-only input is dropped without sending.
            var msg = message.text.Trim();
            if (string.IsNullOrEmpty(msg))
            {
                return;
            }

            new SendChatMessage(new ActionButton(sendButton), _currentChannel, msg).Run(_ =>
            {
                // Cleared only in the action's callback, so the text remains in the field until it
                // runs.
                message.text = string.Empty;
            });
        }

        public void OnToggleChannelClick()
        {
            scene.audio.Sound.BUTTON.Play();
            // Toggling raises CHAT_GLOBAL.Changed, which reaches OnChatSettingChanged while the
            // page is enabled.
            Settings.CHAT_GLOBAL.ToggleValue();
        }

        #endregion
    }
}
