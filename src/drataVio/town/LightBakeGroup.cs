/*
 * An empty MonoBehaviour with no fields or methods of its own.
 */
using UnityEngine;

namespace drataVio.town
{
    public class LightBakeGroup : MonoBehaviour
    {

    }
}
