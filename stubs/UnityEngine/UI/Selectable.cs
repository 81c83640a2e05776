// Stand-in for the Unity engine (UnityEngine): only what the game calls. See the README.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }

        private Graphic m_TargetGraphic;

        public bool interactable { get; set; } = true;
        public Transition transition { get; set; } = Transition.ColorTint;
        public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;

        // As a scene's button has it: the graphic on the same object (an Image when there is none yet).
        public Graphic targetGraphic
        {
            get
            {
                if (m_TargetGraphic == null)
                {
                    var own = GetComponent<Graphic>();
                    m_TargetGraphic = own != null ? own : gameObject.AddComponent<Image>();
                }
                return m_TargetGraphic;
            }
            set => m_TargetGraphic = value;
        }

        public Image image
        {
            get => targetGraphic as Image;
            set => targetGraphic = value;
        }
    }
}
