/*
 * One recipient row for MessageForm, used both as a search suggestion and as a selected recipient.
 * Init stores the profile and form and resets to select mode. SetMode swaps the icon, the colors
 * and the single click handler, which calls back into the form to add or remove this profile.
 */
using drataVio.core;
using drataVio.models.profiles;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.messaging
{
    public class RecipientItem : MonoBehaviour
    {
        public Image recipientType;
        public Text recipientName;
        public Button selectOrDeleteButton;
        public Graphic selectGfx;
        public Graphic deleteGfx;
        public Image bg;

        private MessageForm _parent;
        private IUserProfile _model;

        public enum Mode
        {
            SELECT,
            DELETE
        }

        public void Init(IUserProfile model, MessageForm parent)
        {
            _model = model;
            _parent = parent;
            // Init always resets to select mode, so callers that need delete mode call SetMode
            // afterward.
            SetMode(Mode.SELECT);
            recipientName.text = model.name;
        }

        public void SetMode(Mode mode)
        {
            deleteGfx.SetActive(mode == Mode.DELETE);
            selectGfx.SetActive(mode == Mode.SELECT);
            SetColors(mode == Mode.SELECT ? selectColors : deleteColors);
            
            // Old listeners are removed first, so after a mode change the button never fires both
            // Select and Delete.
            selectOrDeleteButton.onClick.RemoveAllListeners();
            if (mode == Mode.SELECT)
                selectOrDeleteButton.onClick.AddListener(Select);
            else
                selectOrDeleteButton.onClick.AddListener(Delete);
        }

        private void SetColors(ColorMap colors)
        {
            bg.color = colors.bg;
            recipientType.color = colors.icon;
            recipientName.color = colors.font;
        }

        public void Delete()
        {
            _parent.UnselectRecipient(_model);
        }

        public void Select()
        {
            _parent.SelectRecipient(_model);
        }

        private class ColorMap
        {
            public Color bg, icon, font;

            public ColorMap(Color _bg, Color _icon, Color _font)
            {
                bg = _bg;
                icon = _icon;
                font = _font;
            }
        }

        /// <summary>
        /// Light background with dark text for choices; the icon is half transparent.
        /// </summary>
        private static readonly ColorMap selectColors = new ColorMap(
                new Color(0.92f, 0.92f, 0.92f),
                new Color(0.16f, 0.155f, 0.15f, 0.5f),
                new Color(0.16f, 0.155f, 0.15f)
            );

        /// <summary>
        /// Grey, half-transparent background with a white icon and light text for chosen
        /// recipients.
        /// </summary>
        private static readonly ColorMap deleteColors = new ColorMap(
                new Color(0.49f, 0.49f, 0.49f, 0.5f),
                new Color(1.0f, 1.0f, 1.0f),
                new Color(0.92f, 0.92f, 0.92f)
            );
    }
}
