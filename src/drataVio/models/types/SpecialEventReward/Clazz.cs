/*
 * Kinds of reward a special event can grant, from avatar to duration.
 */
namespace drataVio.models.types.SpecialEventReward {
    public enum Clazz {
        avatar,
        booster, 
        coins,
        decoration,
        duration
    }
}
