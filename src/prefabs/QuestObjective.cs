/*
 * Draws one objective line of a quest: SetData activates the line and switches between bullet and
 * done mark and between white and green text by the completed flag, and Hide deactivates lines
 * that have no objective.
 */
using drataVio.core;
using drataVio.models;
using static drataVio.models.User;
using models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    public class QuestObjective : MonoBehaviour
    {
        public Image bullet;
        public Image done;
        public Text description;

        private void Awake()
        {
            bullet.color = BraretiaColor.WHITE;
        }

        public void SetData(UserQuest.QuestObjective obj)
        {
            gameObject.SetActive(true);

            description.text = obj.description;
            description.color = obj.completed ? BraretiaColor.GREEN : BraretiaColor.WHITE;
            done.SetActive(obj.completed);
            bullet.SetActive(!obj.completed);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
