// Stand-in for the Unity engine (UnityEngine): only what the game calls. See ../README.md.
namespace UnityEngine.EventSystems
{
    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
