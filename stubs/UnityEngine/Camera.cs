// Stand-in for the Unity engine (UnityEngine): only what the game calls. See the README.
using System;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum DepthTextureMode
    {
        None = 0,
        Depth = 1,
        DepthNormals = 2,
        MotionVectors = 4
    }

    // Keeps its settings and answers with plain perspective arithmetic; it draws nothing.
    public class Camera : Behaviour
    {
        private Matrix4x4? _projection;

        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public int cullingMask { get; set; } = -1;
        public DepthTextureMode depthTextureMode { get; set; }
        public RenderTexture targetTexture { get; set; }

        public static Camera main => FindMain();

        private float TargetWidth => targetTexture != null ? targetTexture.width : Screen.width;
        private float TargetHeight => targetTexture != null ? targetTexture.height : Screen.height;
        private float Aspect => TargetWidth * rect.width / (TargetHeight * rect.height);

        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (_projection.HasValue) return _projection.Value;
                float f = 1f / (float)Math.Tan(fieldOfView * Math.PI / 360.0), n = nearClipPlane, fa = farClipPlane;
                return new Matrix4x4
                {
                    m00 = f / Aspect, m11 = f, m22 = (fa + n) / (n - fa), m23 = 2f * fa * n / (n - fa), m32 = -1f
                };
            }
            set => _projection = value;
        }

        public void ResetProjectionMatrix() => _projection = null;

        /// <summary>
        /// Draws nothing, whereas Unity renders the camera's view into its target.
        /// </summary>
        public void Render()
        {
        }

        // Unprojects the screen point through the projection matrix onto the near plane.
        public Ray ScreenPointToRay(Vector3 position)
        {
            float nx = (position.x - rect.x * TargetWidth) / (rect.width * TargetWidth) * 2f - 1f;
            float ny = (position.y - rect.y * TargetHeight) / (rect.height * TargetHeight) * 2f - 1f;
            var p = projectionMatrix;
            float a1 = p.m00 - nx * p.m30, b1 = p.m01 - nx * p.m31, c1 = nx * (p.m33 - p.m32) - (p.m03 - p.m02);
            float a2 = p.m10 - ny * p.m30, b2 = p.m11 - ny * p.m31, c2 = ny * (p.m33 - p.m32) - (p.m13 - p.m12);
            float det = a1 * b2 - a2 * b1;
            var local = new Vector3((c1 * b2 - c2 * b1) / det, (a1 * c2 - a2 * c1) / det, 1f);
            var dir = transform.rotation * local;
            return new Ray(transform.position + dir * nearClipPlane, dir);
        }

        private static Camera FindMain()
        {
            Camera first = null;
            foreach (var cam in FindObjectsOfType<Camera>().Where(c => c.enabled))
            {
                // When no enabled camera is tagged MainCamera, this stub returns the first enabled
                // camera, whereas Unity's Camera.main returns null.
                if (cam.CompareTag("MainCamera")) return cam;
                if (first == null) first = cam;
            }
            return first;
        }
    }
}
