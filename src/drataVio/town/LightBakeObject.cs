/*
 * A MonoBehaviour that only stores an integer level, serialized and editable in the Inspector.
 */
using UnityEngine;

namespace drataVio.town
{
    public class LightBakeObject : MonoBehaviour
    {
        public int level;
    }
}
