/*
 * Searches groups by a typed term and shows the hits in a scrolling list. Each time the page is
 * enabled it runs a first search with the current input. The search button also serves as the
 * validity flag: input changes toggle it, and both Enter and clicks submit only while it is
 * interactable.
 */
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.group {
    public class GroupSearchPage : AFullscreenSubpage {
        public GroupListScroller groupListScroller;
        public GameObject loadingHint;
        public GameObject noDataHint;
        public InputField searchInput;
        public Button searchButton;
        public GroupPageController parent;

        private void OnEnable() {
            Search();
        }

        public override string GetTitle() {
            return string.Empty;
        }

        public void OnSearchInputValueChanged() {
            var searchTerm = searchInput.text.Trim();
            // A term whose trimmed length fails CheckLength(0, 31) disables searching.
            searchButton.interactable = searchTerm.CheckLength(0, 31);
        }

        public void OnSearchInputEndEdit() {
            // End-edit also fires when focus is lost, so a search starts only if this frame's
            // typed input ended with a newline.
            if(Input.inputString.EndsWith("\n")) {
                OnStartSearchClick();
            }
        }

        public void OnStartSearchClick() {
            if(!searchButton.interactable) {
                return;
            }

            Sound.BUTTON.Play();
            Search();
        }

        private void Search() {
            var searchTerm = searchInput.text.Trim();

            // The loading hint shows first and the list and empty hint are hidden, so stale
            // results never show during a request.
            loadingHint.SetActive(true);
            groupListScroller.SetActive(false);
            noDataHint.SetActive(false);

            new SearchGroup(new ActionButton(searchButton), searchTerm, 0).Run(result => {
                loadingHint.SetActive(false);

                if(result.groups.Length == 0) {
                    noDataHint.SetActive(true);
                } else {
                    groupListScroller.SetData(result.groups, result.chunkSize, searchTerm);
                    groupListScroller.SetActive();
                }
            });
        }
    }
}
