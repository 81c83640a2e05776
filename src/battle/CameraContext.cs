/*
 * Names the three contexts a camera can work in: town, map and battle.
 */
using List = System.Collections.Generic.List<int>;

namespace battle
{
    public enum CameraContext
    {
        Town,
        Map,
        Battle
    }
}
