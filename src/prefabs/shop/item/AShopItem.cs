/*
 * Base class for shop tiles backed by game models. Subclasses supply the action, icon and
 * description. This class handles the selection highlight and sends clicks to Shop.ShowDetails
 * with the tile itself as the item.
 */
using drataVio.core;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.shop.item
{
    public abstract class AShopItem : MonoBehaviour, IShopItem
    {
        public Image highlightImage;

        /// <summary>
        /// Read by Refresh, so only the selected tile reopens the detail panel.
        /// </summary>
        protected bool _selected;

        public abstract bool HasAction();
        public abstract void Action();
        public abstract Sprite GetActionIcon();
        public abstract string GetActionDescription();

        protected Color _selectedColor = models.BraretiaColor.GREEN;
        protected Color _defaultColor = models.BraretiaColor.WHITE;

        /// <summary>
        /// Get string displayed behind icon
        /// </summary>
        /// <returns>string</returns>
        public string GetActionIconLabel()
        {
            return string.Empty;
        }

        /// <summary>
        /// Get string for action text, like (use, buy...)
        /// </summary>
        /// <returns></returns>
        public virtual string GetActionLabel()
        {
            return drataVio.models.Models.i18n.Get("buy");
        }

        public virtual Color GetActionColor()
        {
            return models.BraretiaColor.GREEN;
        }

        public void Select()
        {
            _selected = true;
            highlightImage.SetActive(true);
            transform.localScale = Vector3.one;
        }

        public void Unselect()
        {
            _selected = false;
            highlightImage.SetActive(false);
            // Unselected tiles are drawn at 95% size, and Select restores full scale.
            transform.localScale = Vector3.one * 0.95f;
        }

        public void OnClick()
        {
            scene.audio.Sound.BUTTON.Play();
            Shop.ShowDetails(this);
        }

        /// <summary>
        /// Subclasses call this after a successful action so an open detail panel picks up the new
        /// label, colour and button visibility.
        /// </summary>
        public void Refresh()
        {
            if (_selected)
            {
                Shop.ShowDetails(this);
            }
        }

        public bool IsSelected()
        {
            return _selected;
        }
    }
}
