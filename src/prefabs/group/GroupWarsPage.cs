/*
 * Lists the group's wars together with summary stats for the group. Refresh runs only when
 * Group.Changed fires while the page is enabled. It shows the loading hint, refills the stats from
 * Models.group, then fetches the wars and shows either the list or the no-data hint.
 */
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.profiles;

namespace prefabs.group {
    public class GroupWarsPage : AFullscreenSubpage {
        public GroupWarListScroller listScroller;
        public UnityEngine.GameObject loadingHint;
        public UnityEngine.GameObject noDataHint;
        public GroupWarInfo stats;

        private void OnEnable() {
            Group.Changed += Refresh;
        }

        private void OnDisable() {
            Group.Changed -= Refresh;
        }

        public override string GetTitle() {
            return GroupHelpers.GroupText(Models.group);
        }

        private void Refresh() {
            loadingHint.SetActive(true);
            listScroller.SetActive(false);
            noDataHint.SetActive(false);
            stats.Init(Models.group);

            new GetGroupWars().Run(result => {
                loadingHint.SetActive(false);

                // An empty result shows the no-data hint and leaves the list hidden.
                if(result.groupWars.Length == 0) {
                    noDataHint.SetActive(true);
                } else {
                    listScroller.SetData(result.groupWars);
                    listScroller.SetActive();
                }
            });
        }
    }
}
