// Stand-in for Unity's Standard Assets (UnityStandardAssets): components that keep the values set on them; nothing is rendered here.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class DepthOfField : MonoBehaviour
    {
        public float focalLength = 10f;
        public float focalSize = 0.05f;
        public float aperture = 0.5f;
    }
}
