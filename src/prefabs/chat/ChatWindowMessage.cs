/*
 * One chat row: writer logo and name, local timestamp and text. Clicking a row from a channel
 * other than group or system asks for confirmation and then reports that message.
 */
using models;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.chat;
using drataVio.models.types;
using UnityEngine.UI;
using Chat = drataVio.models.types.Chat;

namespace prefabs.chat
{
    public class ChatWindowMessage : InfiniteScroller<Message>.Entry
    {
        #region public fields

        public Logo logo;
        public Text writername;
        public Text datetime;
        public Text message;
        public Button messageButton;

        #endregion

        #region private fields

        /// <summary>
        /// Kept so that OnClick knows which message and channel the row shows.
        /// </summary>
        private Message _msg;

        #endregion

        #region public methods

        public override void SetData(Message msg)
        {
            _msg = msg;
            logo.SetData(msg.writer, true);
            writername.text = msg.writer.name;
            // Converted to local time; "G" is the culture's general short-date plus long-time
            // format.
            datetime.text = msg.dt.ToLocalTime().ToString("G");
            message.text = msg.message;
        }

        #endregion

        #region callbacks and events

        public void OnClick()
        {
            // Group and system messages cannot be reported.
            if (_msg.chatType == Chat.Channel.group || _msg.chatType == Chat.Channel.system)
            {
                return;
            }

            Dialog.Show(
                Models.i18n.Get("reportChatTitle"),
                Models.i18n.Get("reportChatText"),
                Models.i18n.Get("yes"), () => {
                    // The button passed to the action is the one on this row.
                    new ReportChatMessage(_msg, new ActionButton(messageButton)).Run();
                },
                Models.i18n.Get("no"));
        }

        #endregion
    }
}
