// Stand-in for the Unity engine (UnityEngine): only what the game calls. See ../README.md.
namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}
