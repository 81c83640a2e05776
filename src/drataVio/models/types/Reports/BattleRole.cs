/*
 * Role a player took in a reported battle: attacker or defender.
 */
namespace drataVio.models.types.Reports {
    public enum BattleRole {
        attacker,
        defender
    } 
}
