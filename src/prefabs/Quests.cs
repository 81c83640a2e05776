/*
 * Full-screen quest list. While enabled it listens for user-model changes and rebuilds the
 * scroller from Models.user.quests, or shows a hint instead when there are none. When closed it
 * sends MarkQuestsRead if any quests are unread.
 */
using System.Collections.Generic;
using System.Linq;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using static drataVio.models.User;
using UnityEngine;

namespace prefabs
{
    public class Quests : FullscreenWindow
    {
        public QuestScroller questScroller;

        public GameObject noQuestsHint;

        private void OnEnable()
        {
            Models.AddListener(Models.Types.user, Refresh);
        }

        private void OnDisable()
        {
            Models.RemoveListener(Refresh);

            if (Models.user.numUnreadQuests > 0)
            {
                new MarkQuestsRead().Run();
            }
        }

        private void Refresh()
        {
            if (Models.user.quests.Length == 0)
            {
                noQuestsHint.SetActive(true);
                questScroller.SetActive(false);
                return;
            }

            noQuestsHint.SetActive(false);

            questScroller.SetData(SortQuests(Models.user.quests));
            questScroller.SetActive(true);
        }

        private static UserQuest[] SortQuests(IEnumerable<UserQuest> quests)
        {
            // Completed quests come first, then daily ones, then higher GetProgress, then
            // ascending questID as the last tiebreak; e.g. an unfinished daily quest sorts after
            // every completed quest but before any unfinished non-daily one.
            return quests.OrderByDescending(x => x.completed)
                         .ThenByDescending(x => x.GetCon().isDaily)
                         .ThenByDescending(x => x.GetProgress())
                         .ThenBy(x => x.questID)
                         .ToArray();
        }
    }
}
