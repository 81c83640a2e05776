// Stand-in for the Unity engine (UnityEngine): only what the game calls. See the README.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        // 0..1 on each axis: x from the left end, y from the bottom; a list starts at its top-left.
        private Vector2 m_Position = new Vector2(0f, 1f);
        private Vector2 m_PrevPosition = new Vector2(0f, 1f);

        public RectTransform content { get; set; }
        public bool vertical { get; set; } = true;
        public UnityEvent<Vector2> onValueChanged { get; set; } = new UnityEvent<Vector2>();

        public float horizontalNormalizedPosition
        {
            get => m_Position.x;
            set => m_Position.x = Mathf.Clamp01(value);
        }

        public float verticalNormalizedPosition
        {
            get => m_Position.y;
            set => m_Position.y = Mathf.Clamp01(value);
        }

        // As in Unity, a moved position is announced in the frame's LateUpdate.
        private void LateUpdate()
        {
            if (m_Position == m_PrevPosition) return;
            m_PrevPosition = m_Position;
            onValueChanged.Invoke(m_Position);
        }
    }
}
