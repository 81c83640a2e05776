/*
 * Fullscreen list of message threads that reloads the first page whenever it is enabled, toggled
 * or returned to from a thread. Each reload shows only the loading hint until GetThreads answers.
 * An empty result shows the no-data hint; otherwise the scroller gets the threads. _showIgnored
 * picks both the server filter and the caption key.
 */
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.messaging
{
    public class ThreadListPage : FullscreenWindow
    {
        public ThreadListScroller scroller;
        public GameObject loadingHint;
        public GameObject noDataHint;
        public Text toggleIgnoredCaption;
        public Text titleText;

        private bool _showIgnored;

        private void OnEnable()
        {
            titleText.text = MessagingTitleTool.BuildDefaultTitle();
            Refresh();
        }

        public void OnToggleIgnoredClick()
        {
            scene.audio.Sound.BUTTON.Play();
            _showIgnored = !_showIgnored;
            Refresh();
        }

        public void OnCloseThreadContainerClick()
        {
            scene.audio.Sound.BUTTON.Play();
            Refresh();
        }

        public void Refresh()
        {
            LoadThreadList();
        }

        private void LoadThreadList()
        {
            loadingHint.SetActive(true);
            scroller.SetActive(false);
            noDataHint.SetActive(false);
            // Builds the key "toggleIgnoredActive" or "toggleIgnoredInactive".
            toggleIgnoredCaption.text = Models.i18n.Get("toggleIgnored" + (_showIgnored ? "Active" : "Inactive"));
            new GetThreads(_showIgnored)
                .Run(result =>
                {
                    loadingHint.SetActive(false);
                    if (result.threads.Length == 0)
                    {
                        noDataHint.SetActive(true);
                    }
                    else
                    {
                        // chunkSize is passed so the scroller can tell whether more pages exist.
                        scroller.SetData(result.threads, result.chunkSize, _showIgnored);
                        scroller.SetActive(true);
                    }
                });
        }
    }
}
