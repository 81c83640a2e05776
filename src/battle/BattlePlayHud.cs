/*
 * Battle HUD holding both nameplates, the unit face-off panel with one actor per side, and the
 * close and skip buttons. The local side is always set up as attacker and the opponent as
 * defender.
 */
using drataVio.core;
using drataVio.core.actions;
using drataVio.models.profiles;
using scene;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace battle
{
    public class BattlePlayHud : MonoBehaviour
    {
        public Button closeButton;
        public Button skipButton;

        [Header("Nameplates")] public BattlePartyOverlayController myNamePlate;
        public BattlePartyOverlayController opponentNameplate;

        [Header("Damage")] public GameObject unitFaceOff;
        public BattleUIActor player;
        public BattleUIActor opponent;

        void OnEnable()
        {
            closeButton.onClick.RemoveAllListeners();
            // The close button returns to the last view until EnableSkipButton replaces this
            // listener.
            closeButton.onClick.AddListener(GameController.instance.OnLastViewInstantClick);
        }

        public void Show(UnitModel player, UnitModel opponent)
        {
            EnableUnitFaceOff(true);
            // Each actor drops its previous model's damage subscription when given a new one, so
            // only the current pair updates.
            this.player.SetData(player);
            this.opponent.SetData(opponent);
        }

        public void SetPlayer(IProfile profile, ICollection<UnitController> units, GetBattleInfo.BattleTeam team)
        {
            myNamePlate.SetData(profile, units, true, team);
        }

        public void SetOpponent(IProfile profile, ICollection<UnitController> units, GetBattleInfo.BattleTeam team)
        {
            opponentNameplate.SetData(profile, units, false, team);
        }

        public void EnableUnitFaceOff(bool enable)
        {
            unitFaceOff.SetActive(enable);
        }

        public void EnableSkipButton(UnityEngine.Events.UnityAction callback = null)
        {
            skipButton.onClick.RemoveAllListeners();
            skipButton.onClick.AddListener(callback);
            skipButton.SetActive(true);

            // Both buttons now run the same callback, and close stays wired to it after
            // DisableSkipButton until OnEnable runs again.
            closeButton.onClick.RemoveAllListeners();
            closeButton.onClick.AddListener(callback);
        }

        public void DisableSkipButton()
        {
            skipButton.onClick.RemoveAllListeners();
            skipButton.SetActive(false);
        }
    }
}
