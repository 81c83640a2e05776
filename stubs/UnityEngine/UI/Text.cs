// Stand-in for the Unity engine (UnityEngine): only what the game calls. See the README.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        private string m_Text = "";

        public string text
        {
            get => m_Text;
            set => m_Text = value ?? "";
        }

        public TextAnchor alignment { get; set; }
        public FontStyle fontStyle { get; set; }
        public int resizeTextMaxSize { get; set; } = 40;
    }
}
