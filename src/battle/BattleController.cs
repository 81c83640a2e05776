/*
 * Holds the five battle controllers and picks which town view state plays a battle. ShowBattlePlay
 * loads the battle info for an ID and, once it arrives, fades to the state that GetBattlePlay
 * chooses from the kind of battle in the result.
 */
using drataVio.core.actions;
using scene.transitions;
using UnityEngine;

namespace battle {
    public sealed class BattleController : MonoBehaviour {
        public TownBattleController townBattle;
        public NpcBattleController npcBattle;
        public ChallengeBattleController challengeBattle;
        public GroupWarBattleController groupWarBattle;
        public OutpostBattleController outpostBattle;

        public void ShowBattlePlay(int battleID) {
            new GetBattleInfo(battleID).Run(result => {
                Transitions.FadeTo(GetBattlePlay(result));
            });
        }

        public scene.IViewState GetBattlePlay(GetBattleInfo.Result result) {
            // The checks run in this order and the first match wins, so a result matching several
            // predicates gets the earlier state. Revenge and duel share the town state built by
            // its factory.
            if (result.IsChallenge()) {
                return new drataVio.town.ChallengeTownController.BattlePlayState(result);
            }
            if (result.IsGroupWar()) {
                return new drataVio.town.GroupWarTownController.BattlePlayState(result);
            }
            if (result.IsRevenge() || result.IsDuel()) {
                return drataVio.town.TownController.BattlePlayState.Town(result);
            }
            if (result.IsTown()) {
                return new drataVio.town.NpcTownController.BattlePlayState(result);
            }
            if (result.IsOutpost()) {
                return new drataVio.town.OutpostTownController.BattlePlayState(result);
            }
            // Any other kind of battle is rejected with an InvalidOperationException naming the
            // sector.
            throw new System.InvalidOperationException("unkown battle play location for sectorID = " + result.sectorID);
        }

        public bool IsActive() {
            // Stops at the first active controller.
            return townBattle.IsActive()
                || npcBattle.IsActive()
                || challengeBattle.IsActive()
                || groupWarBattle.IsActive()
                || outpostBattle.IsActive();
        }
    }
}
