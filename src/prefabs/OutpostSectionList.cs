/*
 * Refresh shows a loading hint and hides the list and empty hint, then requests transports. The
 * callback hides the loading hint and shows either the empty hint or the filled scroller.
 */
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using UnityEngine;

namespace prefabs {
    public class OutpostSectionList : AOutpostSection {
        public TransportScroller transportScroller;
        public GameObject loadingHint;
        public GameObject noDataHint;

        public override void Refresh() {
            loadingHint.SetActive(true);
            // The list stays hidden until data arrives, so stale entries are not shown while
            // loading.
            transportScroller.SetActive(false);
            noDataHint.SetActive(false);
            new GetTransports().Run(result => {
                loadingHint.SetActive(false);
                if (result.transports.Length == 0) {
                    noDataHint.SetActive(true);
                } else {
                    transportScroller.SetData(result.transports);
                    transportScroller.SetActive();
                }
            });
        }
    }
}
