// Stand-in for the Unity engine (UnityEngine): only what the game calls. See the README.
namespace UnityEngine.EventSystems
{
    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}
