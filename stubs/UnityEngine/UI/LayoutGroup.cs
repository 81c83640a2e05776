// Stand-in for the Unity engine (UnityEngine): only what the game calls. See the README.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class LayoutGroup : UIBehaviour
    {
    }
}
