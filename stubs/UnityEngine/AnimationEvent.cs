// Stand-in for the Unity engine (UnityEngine): only what the game calls. See the README.
namespace UnityEngine
{
    public class AnimationEvent
    {
        public string stringParameter { get; set; }
        public float floatParameter { get; set; }
        public int intParameter { get; set; }
        public AnimatorStateInfo animatorStateInfo { get; set; }
    }
}
