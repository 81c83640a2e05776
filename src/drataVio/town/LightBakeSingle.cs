/*
 * An empty MonoBehaviour: its GameObject gains no data or behaviour from it.
 */
using UnityEngine;

namespace drataVio.town
{
    public class LightBakeSingle : MonoBehaviour
    {
        
    }
}
