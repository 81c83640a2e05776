// Stand-in for the Unity engine (UnityEngine): only what the game calls. See the README.
namespace UnityEngine.UI
{
    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }
}
