/*
 * Immutable snapshot of a camera's local pose and field of view, plus how fast to animate toward
 * it and whether it is locked.
 */
using UnityEngine;

namespace scene {
    public sealed class CameraState {
        public readonly Vector3 position;
        public readonly Quaternion rotation;
        public readonly float fieldOfView;
        public readonly float animationSpeed;
        public readonly bool locked;

        public CameraState(Camera camera, CameraState cameraState) {
            position = camera.transform.localPosition;
            rotation = camera.transform.localRotation;
            fieldOfView = camera.fieldOfView;
            // Pose comes from the live camera, but speed and lock are carried over from
            // cameraState, which must not be null.
            animationSpeed = cameraState.animationSpeed;
            locked = cameraState.locked;
        }

        public CameraState(Vector3 position, Quaternion rotation, float fieldOfView, float animationSpeed,
            bool locked = true) {
            this.position = position;
            this.rotation = rotation;
            this.fieldOfView = fieldOfView;
            this.animationSpeed = animationSpeed;
            this.locked = locked;
        }

        public CameraState(Vector3 position, Quaternion rotation, float fieldOfView, bool locked = true, float moveTime = 1f)
            : this(position, rotation, fieldOfView, 1f / moveTime, locked) { }

        public override string ToString() {
            return position + " / " + rotation + " / " + fieldOfView;
        }
    }
}
