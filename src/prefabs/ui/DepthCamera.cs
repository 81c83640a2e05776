using UnityEngine;

namespace prefabs.ui
{
    // The camera that renders the depth texture the depth of field effect reads; Switcher sets its rect with its main camera's
    public sealed class DepthCamera : MonoBehaviour
    {
        public Camera cam;

        private void Awake()
        {
            // OR keeps any depth texture modes already set on the camera.
            cam.depthTextureMode |= DepthTextureMode.Depth;
        }
    }
}
