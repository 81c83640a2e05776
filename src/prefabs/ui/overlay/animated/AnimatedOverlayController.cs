/*
 * Runs the overlay for one Content. Show instantiates an item per AnimatedItem in a centered row,
 * then Appear fades the background in and plays each item's appear animation one after another. A
 * click starts Disappear. It flies each item to its target in turn, fades the background out,
 * deactivates the overlay and destroys the items. _animate blocks clicks while either sequence
 * runs. A non-null _currentItems means an overlay is still open.
 */
#region

using System.Collections;
using drataVio.core;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace prefabs.ui.overlay.animated
{
    public sealed class AnimatedOverlayController : MonoBehaviour
    {
        private const int ITEM_WIDTH = 222;
        private const int ITEM_Y_DELTA = -50;

        public Text caption;
        public Text description;
        public Image background;

        [Header("Background")]
        public float bgAlphaMax = 0.75f;
        public float bgFadeInDuration = 0.2f;
        public float bgFadeOutDuration = 0.2f;

        [Header("Item")]
        public float itemFadeInDuration = 0.3f;
        public float itemChargesCountDuration = 0.3f;
        public float itemFlyDuration = 0.3f;

        public AnimatedOverlayItem itemPrefab;

        private AnimatedOverlayItem[] _currentItems;
        private bool _animate;


        public void OnClick()
        {
            if (_animate)
            {
                return; // animation must complete before an user can click away this overlay. otherwise animation stuff fails
            }
            StartCoroutine(Disappear());
        }

        public void Show(Content content)
        {
            // A second Show is rejected until Disappear has cleared _currentItems.
            if (_currentItems != null)
            {
                Debug.LogError("AnimatedOverlay still in progress! Do fix the bug!");
                return;
            }

            _currentItems = new AnimatedOverlayItem[content.animatedItems.Length];
            // Centers the row around x = 0 using integer halving of ITEM_WIDTH. Three items give
            // -222, 0 and 222, and two give -111 and 111.
            float firstItemOffset = -(ITEM_WIDTH / 2 * (content.animatedItems.Length - 1));

            int j = 0;
            foreach (Content.AnimatedItem animatedItem in content.animatedItems)
            {
                Vector3 pos = Vector3.zero;

                // calculate position
                pos.x += firstItemOffset + j*ITEM_WIDTH;
                // Every item sits on the same row, slightly below the center.
                pos.y = ITEM_Y_DELTA;

                // create instance
                AnimatedOverlayItem item = Instantiate(itemPrefab, transform);
                item.transform.localPosition = pos;
                item.SetData(animatedItem);

                // keep pool
                _currentItems[j] = item;

                ++j;
            }

            gameObject.SetActive(true);
            StartCoroutine(Appear(content));
        }

        private IEnumerator Appear(Content content)
        {
            _animate = true;
            caption.text = content.caption;
            description.text = content.description;
            caption.SetActive(true);
            description.SetActive(true);

            // Not awaited, so the background fades in while the first item appears.
            StartCoroutine(Tools.FadeAlpha(background, 0f, bgAlphaMax, bgFadeInDuration));

            foreach (AnimatedOverlayItem item in _currentItems)
            {
                // Yielding on each item makes them appear one after another.
                yield return StartCoroutine(item.Appear(itemFadeInDuration, itemChargesCountDuration));
            }

            _animate = false;
        }

        private IEnumerator Disappear()
        {
            _animate = true;
            caption.SetActive(false);
            description.SetActive(false);
            foreach (AnimatedOverlayItem item in _currentItems)
            {
                yield return StartCoroutine(item.Disappear(itemFlyDuration));
            }

            yield return StartCoroutine(Tools.FadeAlpha(background, bgAlphaMax, 0f, bgFadeOutDuration));

            _animate = false;
            // The items are destroyed only after the overlay is hidden. Resetting _currentItems
            // lets the next Show run.
            this.SetActive(false);

            foreach (AnimatedOverlayItem animatedOverlayItem in _currentItems)
            {
                Destroy(animatedOverlayItem.gameObject);
            }
            _currentItems = null;
        }
    }
}
