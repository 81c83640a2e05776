// Stand-in for the Unity engine (UnityEngine): only what the game calls. See the README.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }

        private Sprite m_OverrideSprite;
        private float m_FillAmount = 1f;

        public Sprite sprite { get; set; }
        public Type type { get; set; }

        public Sprite overrideSprite
        {
            get => m_OverrideSprite != null ? m_OverrideSprite : sprite;
            set => m_OverrideSprite = value;
        }

        public float fillAmount
        {
            get => m_FillAmount;
            set => m_FillAmount = Mathf.Clamp01(value);
        }

        // Sizes the rectangle to the shown sprite's pixels (a canvas at 100 pixels per unit, as the sprites are).
        public void SetNativeSize()
        {
            var shown = overrideSprite;
            if (shown != null)
                rectTransform.sizeDelta = new Vector2(shown.rect.width, shown.rect.height);
        }
    }
}
