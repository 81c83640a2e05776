// Stand-in for the Unity engine (UnityEngine): only what the game calls. See the README.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Image))] // as Unity's input field object carries its background
    public class InputField : Selectable
    {
        private string m_Text = "";

        public UnityEvent<string> onValueChanged { get; set; } = new UnityEvent<string>();
        public UnityEvent<string> onEndEdit { get; set; } = new UnityEvent<string>();

        public string text
        {
            get => m_Text;
            set
            {
                value = value ?? "";
                if (m_Text == value) return;
                m_Text = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
