/*
 * Fills the shop's detail panel for whichever IShopItem it is given and passes the panel's action
 * button on to that item. Show first hides every section and sets the button's label, visibility
 * and colour from the item. It then turns sections back on by concrete type: decoration tiles keep
 * only the button, skin tiles get the stat view built from their effects, and all other items get
 * the default view with a description and an optional icon. The item is kept so OnActionClick can
 * later call its Action.
 */
using System.Collections.Generic;
using drataVio.core;
using prefabs.shop.item;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.shop
{
    public class ItemDetailView : MonoBehaviour
    {
        public GameObject defaultView;
        public GameObject skinsView;
        public Button button;
        public Text buttonText;

        [Header("Default view")]
        public Image iconImage;
        public Text iconText;
        public Text description;


        [Header("Skins view")]
        public Text powerText;
        public Text healthText;
        public Text medEvacText;

        /// <summary>
        /// Set by Show and dereferenced by OnActionClick, so Show must run before the button can be
        /// used.
        /// </summary>
        private IShopItem _item;

        public void Show(IShopItem item)
        {
            _item = item;

            defaultView.SetActive(false);
            skinsView.SetActive(false);
            iconImage.SetActive(false);
            iconText.SetActive(false);
            description.SetActive(false);
            
            buttonText.text = _item.GetActionLabel();
            button.gameObject.SetActive(_item.HasAction());
            button.image.color = _item.GetActionColor();

            gameObject.SetActive(true);
            
            // ShopItemDecorations is a MonoBehaviour, so if (tmp) uses Unity's object-to-bool
            // test; a decoration leaves the panel with only the action button.
            var tmp = item as ShopItemDecorations;
            if (tmp)
            {
                return;
            }
            
            iconImage.SetActive(true);
            iconText.SetActive(true);
            description.SetActive(true);

            var skinTmp = item as ShopItemSkin;
            if (skinTmp)
            {
                PrepareEffects(skinTmp.Item.effects);
                skinsView.SetActive(true);
            }
            else
            {
                description.text = _item.GetActionDescription();
                
                var img = _item.GetActionIcon();
                // A null icon hides the image so no empty frame is shown, and the icon label is
                // only set when there is an icon.
                if (img != null)
                {
                    iconImage.SetActive(true);
                    iconImage.sprite = img;
                    iconText.text = _item.GetActionIconLabel();
                }
                else
                {
                    iconImage.SetActive(false);
                }

                defaultView.SetActive(true);
            }
        }


        /// <summary>
        /// A missing key, or a value of zero or below, shows "--". Other values are read as percent
        /// points: 15 becomes 0.15, which P0 formats as a whole percent with a leading plus, such
        /// as +15%.
        /// </summary>
        private void PrepareEffects(Dictionary<string, double> effects)
        {
            var tmp = 0d;
            effects.TryGetValue("power.all", out tmp);
            powerText.text = tmp > 0 ? "+" + (tmp * 0.01).ToString("P0") : "--";

            tmp = 0;
            effects.TryGetValue("health.all", out tmp);
            healthText.text = tmp > 0 ? "+" + (tmp * 0.01).ToString("P0") : "--";

            tmp = 0;
            effects.TryGetValue("medEvac", out tmp);
            medEvacText.text = tmp > 0 ? "+" + (tmp * 0.01).ToString("P0") : "--";
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void OnActionClick()
        {
            Sound.BUTTON.Play();
            _item.Action();
        }
    }
}
