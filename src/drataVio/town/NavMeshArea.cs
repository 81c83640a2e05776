/*
 * An empty MonoBehaviour; it declares no fields, methods or Unity callbacks.
 */
using UnityEngine;

namespace drataVio.town
{
    public class NavMeshArea : MonoBehaviour
    {

    }
}
