// Stand-in for the Unity engine (UnityEngine): only what the game calls. See the README.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static EventSystem s_Current;

        // The scene's EventSystem; a scene with UI holds one, so one is made when none is there.
        public static EventSystem current
        {
            get
            {
                if (s_Current == null)
                {
                    var found = FindObjectOfType<EventSystem>();
                    s_Current = found != null ? found : new GameObject("EventSystem").AddComponent<EventSystem>();
                }
                return s_Current;
            }
            set => s_Current = value;
        }

        public GameObject currentSelectedGameObject { get; set; }

        public bool IsPointerOverGameObject()
        {
            var results = new List<RaycastResult>();
            RaycastAll(new PointerEventData(this) { position = Input.mousePosition }, results);
            return results.Count > 0;
        }

        // The UI raycast of a screen-space overlay canvas: every active graphic whose rectangle holds the point,
        // unless a raycast filter on its object turns the point down.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (var graphic in Resources.FindObjectsOfTypeAll<Graphic>())
            {
                var rt = graphic.rectTransform;
                if (!graphic.isActiveAndEnabled || rt == null
                    || !RectTransformUtility.RectangleContainsScreenPoint(rt, eventData.position, null))
                    continue;
                var valid = true;
                foreach (var filter in graphic.GetComponents<ICanvasRaycastFilter>())
                    valid &= filter.IsRaycastLocationValid(eventData.position, null);
                if (valid)
                    raycastResults.Add(new RaycastResult { gameObject = graphic.gameObject });
            }
        }
    }
}
