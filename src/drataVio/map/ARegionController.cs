/*
 * Base component for map regions that pairs a numeric region ID with the Region renderer that
 * subclasses recolor.
 */
using UnityEngine;

namespace drataVio.map
{
    public abstract class ARegionController : MonoBehaviour
    {
        public int regionID;
        public Region region;
    }
}
