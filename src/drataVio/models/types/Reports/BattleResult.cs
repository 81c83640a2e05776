/*
 * Report outcome: active, lose or win; active is 0 and so the default.
 */
namespace drataVio.models.types.Reports {
    public enum BattleResult {
        active, 
        lose,
        win
    }
}
