// Stand-in for the Unity engine (UnityEngine): only what the game calls. See the README.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        private float m_MinValue;
        private float m_MaxValue = 1f;
        private float m_Value;

        public UnityEvent<float> onValueChanged { get; set; } = new UnityEvent<float>();
        public bool wholeNumbers { get; set; }

        public float minValue
        {
            get => m_MinValue;
            set { m_MinValue = value; Set(m_Value); }
        }

        public float maxValue
        {
            get => m_MaxValue;
            set { m_MaxValue = value; Set(m_Value); }
        }

        public float value
        {
            get => m_Value;
            set => Set(value);
        }

        // Clamped to the range (whole numbers if so set), and announced when it changes.
        private void Set(float input)
        {
            var v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (wholeNumbers) v = (float)System.Math.Round(v);
            if (v == m_Value) return;
            m_Value = v;
            onValueChanged.Invoke(v);
        }
    }
}
