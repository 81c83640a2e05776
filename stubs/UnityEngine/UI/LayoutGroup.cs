// Stand-in for the Unity engine (UnityEngine): only what the game calls. See ../README.md.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class LayoutGroup : UIBehaviour
    {
    }
}
