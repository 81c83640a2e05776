/*
 * Warns the user of a started battle and keeps its ID so ShowBattle can play that battle and then
 * call Feedback.Next.
 */
using drataVio;
using drataVio.core.serverEvent;
using drataVio.models;
using models;
using scene;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    public sealed class UnderAttackFeedback : AbstractFeedback<BattleStartEvent>
    {
        public Text text;

        private int _battleID;

        public override AbstractFeedback InitFromEvent(BattleStartEvent e)
        {
            SetData(e.battleStart.battleID);
            return this;
        }

        private void SetData(int battleID)
        {
            _battleID = battleID;
            text.text = Models.i18n.Get("attackWarning.text.warning", "username", Models.user.name);
        }

// watch battle
        public void ShowBattle()
        {
            // Uses the ID from the last event; before any event it is 0.
            Controllers.battle.ShowBattlePlay(_battleID);
            Feedback.Next();
        }
    }
}
