/*
 * Fullscreen shop window that switches between pages through nav buttons and shows one selected
 * item at a time in a shared detail view. Awake stores the instance in a static field and wires
 * each nav button back to this shop. The static ShowDetails and HideDetails go through that field,
 * so they work only after a Shop has woken. While the window is enabled, user changes refresh the
 * coin label.
 */
using System;
using drataVio.core;
using drataVio.models;
using prefabs.shop.item;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.shop
{
    public sealed class Shop : FullscreenWindow
    {
        [SerializeField] private ShopNavButton[] _navButtons;
        [SerializeField] private page.AShopPage[] _pages;
        [SerializeField] private Text _userCoins;
        [SerializeField] private ItemDetailView _detailView;
        [SerializeField] private Text _title;
        private static Shop _instance;
        private IShopItem _activeItem;
        /// <summary>
        /// Null until the first ShowPage, so a first call with a non-null tag always runs.
        /// </summary>
        private string currentPage;

        private void Awake()
        {
            _instance = this;
            Array.ForEach(_navButtons, e => e.Init(this));
        }

        private void OnEnable()
        {
            User.Changed += OnUserChanged;
            Sound.WINDOW_OPEN.Play();
        }

        private void OnDisable()
        {
            User.Changed -= OnUserChanged;
        }

        public void MaybeHide(AnimationEvent e)
        {
            // The window stays active only when the event fires in the ShopFadeIn state; an event
            // from any other state deactivates it.
            gameObject.SetActive(e.animatorStateInfo.IsName("ShopFadeIn"));
        }

        public void ShowPage(string pageTag)
        {
            // Repeat clicks on the current tab do nothing, so the detail view is not hidden again.
            if (currentPage == pageTag) return;

            currentPage = pageTag;

            _instance = this;

            _detailView.Hide();

            // Every button and page gets the same tag and sets its own state by comparing the tag
            // with its key.
            Array.ForEach(_navButtons, e => e.SetStatusByCurrentKey(pageTag));
            Array.ForEach(_pages, e => e.SetStatusByCurrentKey(pageTag));
            _title.text = Models.i18n.Get("shop_title_" + pageTag);
        }

        public void OnItemClick(IShopItem item)
        {
            Sound.BUTTON.Play();
            ShowDetails(item);
        }

        public static void ShowDetails(IShopItem item)
        {
            _instance.DoShowDetails(item);
        }

        private void DoShowDetails(IShopItem item)
        {
            // The previous item is unselected first, so only one item shows as selected.
            if (_activeItem != null) _activeItem.Unselect();
            _activeItem = item;
            _activeItem.Select();
            _detailView.Show(_activeItem);
        }

        public static void HideDetails()
        {
            _instance.DoHideDetails();
        }

        private void DoHideDetails()
        {
            // _activeItem is kept after hiding, so the next DoShowDetails unselects it before
            // selecting the new item.
            if (_activeItem != null) _activeItem.Unselect();
            _detailView.Hide();
        }

        public void OnUserChanged()
        {
            // N0 formats with group separators and no decimals, so 12345 shows as 12,345 in a
            // culture that groups with commas.
            _userCoins.text = Models.user.coin.ToString("N0");
        }
    }
    /// <summary>
    /// Tab button for one page key. Init must run before any click, since it stores the shop and
    /// adds the click listener.
    /// </summary>
    public class ShopNavButton : MonoBehaviour
    {
        [SerializeField] private string _key;
        [SerializeField] private Button _button;
        [SerializeField] private GameObject _activated;
        private Shop _shop;

        public void Init(Shop shop)
        {
            _shop = shop;
            _button.onClick.AddListener(OnClick);
        }

        private void OnClick()
        {
            Sound.BUTTON.Play();
            _shop.ShowPage(_key);
        }

        public void SetStatusByCurrentKey(string currentKey)
        {
            // The current tab's button is turned off and its activated marker on; every other tab
            // gets the reverse.
            _button.SetActive(currentKey != _key);
            _activated.SetActive(currentKey == _key);
        }
    }
}
