/*
 * Freezes the active camera's view into a blurred still image behind menus, then restores live
 * rendering. SwitchOff picks the town or map camera and hides the HUD. It renders one blurred
 * frame into a render texture that a RawImage displays, then collapses the camera rect to zero so
 * the live camera stops drawing. SwitchOn undoes those steps on the same camera. The _off flag
 * makes repeated calls to either method do nothing, and SwitchOn only acts after a SwitchOff.
 */
using drataVio.core;
using prefabs.ui.hud;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using scene;

namespace prefabs.ui
{
    public sealed class Switcher : MonoBehaviour
    {
        public CanvasGroup mainHud;
        public SwitcherCam townCam;
        public SwitcherCam mapCam;
        public RawImage renderTarget;

        private static readonly Rect DefaultRect = new Rect(0f, 0f, 1f, 1f);
        private static Switcher _instance;
        private bool _off;
        /// <summary>
        /// Kept so SwitchOn restores the camera that was frozen, even if the town's active state
        /// changed in between.
        /// </summary>
        private SwitcherCam _currentCam;
        private RenderTexture _rt;


        /// <summary>
        /// Returns the instance set in Awake. If it is called earlier, it logs an error and
        /// searches the scene instead.
        /// </summary>
        public static Switcher GetInstance()
        {
            if (_instance)
            {
                return _instance;
            }

            Debug.LogError("Switcher has not awoken yet");
            _instance = FindObjectOfType<Switcher>();
            return _instance;
        }

        private void Awake()
        {
            _instance = this;
            _off = false;
            // Sized from the screen at Awake, with a 24-bit depth buffer. It is reused by every
            // SwitchOff.
            _rt = new RenderTexture(Screen.width, Screen.height, 24);
        }


        public void SwitchOff()
        {
            if (_off)
            {
                return;
            }

            _currentCam = GameController.instance.town.IsActive() ? townCam : mapCam;

            // disable hud
            mainHud.alpha = 0f;

            // enable blur
            _currentCam.cameraBlur.enabled = true;

            // render current camera content into target texture
            _currentCam.camera.targetTexture = _rt;
            RenderTexture.active = _rt;
            // Renders a single frame with blur on while _rt is the target, giving the still image.
            _currentCam.camera.Render();

            // show rendertarget once
            renderTarget.SetActive(true);
            renderTarget.texture = _rt;

            // cleanup targetTexture to let camera render normally
            _currentCam.camera.targetTexture = null;
            // Clearing both the target texture and the active texture lets later frames render to
            // the screen again.
            RenderTexture.active = null;

            // reset camera rectangle (used for cutting horiz. rendering at menu)
            _currentCam.camera.rect = Rect.zero;
            // The child depth camera gets the same zero rect so it stops drawing too.
            DepthCamera depthCamera = _currentCam.camera.GetComponentInChildren<DepthCamera>();
            if (depthCamera)
            {
                depthCamera.cam.rect = Rect.zero;
            }

            _off = true;
        }

        public void SwitchOn()
        {
            if (!_off)
            {
                return;
            }

            // restore camera rect
            _currentCam.camera.rect = DefaultRect;
            // The depth camera is restored alongside its parent, mirroring SwitchOff.
            DepthCamera depthCamera = _currentCam.camera.GetComponentInChildren<DepthCamera>();
            if (depthCamera)
            {
                depthCamera.cam.rect = DefaultRect;
            }

            // enable hud
            mainHud.alpha = 1f;

            // disable blur
            _currentCam.cameraBlur.enabled = false;

            // hide rendertarget
            renderTarget.SetActive(false);

            _off = false;
        }
    }

    public class SwitcherCam : MonoBehaviour
    {
        public Camera camera;
        public BlurOptimized cameraBlur;
    }
}
