/*
 * Holds the three fixed camera poses for challenge battles (start, middle and end), each with a
 * position, a rotation, a further value and a one-second move time.
 */
using scene;
using UnityEngine;

namespace drataVio.town {
    public class ChallengeTownCameraController : ATownCameraController {
        /// <summary>
        /// Read by the challenge town and battle controllers to set or pan the camera.
        /// </summary>
        public static readonly CameraState STATE_BATTLE_START = new CameraState(
            new Vector3(8.2f, -0.52f, -2.2f),
            Quaternion.Euler(1.11f, -18.64f, 5.8f), 6.5f, moveTime: 1f);

        public static readonly CameraState STATE_BATTLE_MIDDLE = new CameraState(
            new Vector3(7.07f, -0.82f, 1.03f),
            Quaternion.Euler(-0.7f, -19.01f, 5.8f), 6.3f, moveTime: 1f);

        public static readonly CameraState STATE_BATTLE_END = new CameraState(
            new Vector3(5.47f, -0.14f, 1.03f),
            Quaternion.Euler(0.3f, -16.47f, 5.8f), 5.7f, moveTime: 1f);
    }
}
