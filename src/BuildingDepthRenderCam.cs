/*
 * Switches the attached camera to also render a depth texture from start.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class BuildingDepthRenderCam : MonoBehaviour {

    public Camera cam;

    void Start() {
        cam.depthTextureMode = DepthTextureMode.Depth;
    }
}
