/* Rank of a ranking position; index of its position icon */
namespace drataVio.models.types {

    /// <summary>
    /// The int value of each member indexes positionIconsNamed. Reordering or inserting members
    /// changes which icon GetPositionSprite returns.
    /// </summary>
    public enum Rank { First, Second, Third, TopTen }

}
