/*
 * An empty MonoBehaviour that adds no fields or behaviour to its GameObject.
 */
using UnityEngine;

namespace drataVio.town
{
    public class LightBakeArea : MonoBehaviour
    {

    }
}
