/*
 * Kinds of next-list entry: a building, a battle unit or a defense unit.
 */
namespace drataVio.models.types.NextEntry {
    public enum Clazz {
        building,
        unitBattle,
        unitDefense
    }
}
