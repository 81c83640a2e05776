using UnityEngine;

namespace prefabs.intro
{
    // Highlights the part of the HUD the intro explains
    public class IntroOverlay : MonoBehaviour
    {
        public enum OverlayType { BuildMenu, Recruit, MapSwitch, QuestMenu }

        [SerializeField] private OverlayType _type;

        public OverlayType Type
        {
            get { return _type; }
        }
    }
}
