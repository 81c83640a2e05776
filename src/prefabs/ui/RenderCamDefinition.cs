/*
 * Stores a viewpoint for previewing a building. ApplyTo copies the anchor's position and rotation
 * to the render camera and sets the same near clip plane on both cameras, without moving the depth
 * camera.
 */
using prefabs.ui;
using UnityEngine;

namespace prefabs.ui {
    public class RenderCamDefinition : MonoBehaviour {
        public Transform positionAndRotation;
        public float nearClipPlane = 1;

        public void ApplyTo(Camera renderCam, Camera renderDepthCam) {
            renderCam.transform.position = positionAndRotation.position;
            renderCam.transform.rotation = positionAndRotation.rotation;
            renderCam.nearClipPlane = nearClipPlane;
            renderDepthCam.nearClipPlane = nearClipPlane;
        }
    }
}
