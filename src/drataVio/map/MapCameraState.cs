/*
 * Named map camera presets built by CreateState. Each has its 2D position on z = 0, zero rotation,
 * the given field of view, animation speed 3 and no lock. DEFAULT uses FOV 33, the controller's
 * widest. REGION_ZOOM holds keys 1 to 20 only, so indexing it with any other key throws
 * KeyNotFoundException. Static initializers run in textual order, so DEFAULT and REGION_ZOOM have
 * to stay above the INTRO fields that read them.
 */
using scene;
using System.Collections.Generic;
using UnityEngine;

namespace drataVio.map
{
    public static class MapCameraStates
    {
        private const float DEFAULT_ANIMATION_SPEED = 3f;
        /// <summary>
        /// Passes the position, rotation, FOV, speed and lock to CameraState in that order. locked
        /// defaults to false, and every preset here passes false as well.
        /// </summary>
        private static CameraState CreateState(Vector2 position, float fieldOfView, bool locked = false)
        {
            return new CameraState(new Vector3(position.x, position.y, 0), Quaternion.Euler(Vector3.zero), fieldOfView, DEFAULT_ANIMATION_SPEED, locked);
        }

        public static readonly CameraState DEFAULT = CreateState(new Vector2(0, 0), 33, false);
        public static readonly CameraState GROUPWAR = CreateState(new Vector2(3.7f, 1.15f), 12.6f, false);
        public static readonly Dictionary<int, CameraState> REGION_ZOOM = new Dictionary<int, CameraState>
        {
            { 1, CreateState(new Vector2(2.5f,   -1.1f),  9, false) },
            { 2, CreateState(new Vector2(1.6f,  -1.75f), 11, false) },
            { 3, CreateState(new Vector2(3f,      2.2f), 10, false) },
            { 4, CreateState(new Vector2(2.3f,    2.4f),  8, false) },
            { 5, CreateState(new Vector2(-1.6f,   0.6f), 8.5f, false) },
            { 6, CreateState(new Vector2(1.5f,    2.3f),  8, false) },
            { 7, CreateState(new Vector2(-2.23f,  0.8f),  6, false) },
            { 8, CreateState(new Vector2(-2.3f,  1.76f),  7, false) },
            { 9, CreateState(new Vector2(-3.7f,   0.2f),  6, false) },
            {10, CreateState(new Vector2(-3.2f,  0.66f),  5, false) },
            {11, CreateState(new Vector2(-2.22f, -0.4f), 6.3f, false) },
            {12, CreateState(new Vector2(-0.8f, -0.65f),  5, false) },
            {13, CreateState(new Vector2(  -1f, -1.11f),  5, false) },
            {14, CreateState(new Vector2( 0.6f, -1.33f), 6.6f, false) },
            {15, CreateState(new Vector2(-1.08f, -1.58f), 5.2f, false) },
            {16, CreateState(new Vector2(-0.45f, -2.35f), 10, false) },
            {17, CreateState(new Vector2(-2.31f, -1.05f), 5, false) },
            {18, CreateState(new Vector2(-3.2f,  -0.17f), 6, false) },
            {19, CreateState(new Vector2(-3.95f, -0.66f), 5, false) },
            {20, CreateState(new Vector2(-1.4f,  -0.52f), 8.2f, false) }
        };

        // intro
        public static readonly CameraState INTRO_1 = REGION_ZOOM[1];
        /// <summary>
        /// Uses the same position as region 1 with a wider FOV of 20.
        /// </summary>
        public static readonly CameraState INTRO_2 = CreateState(new Vector2(2.5f, -1.1f), 20, false);
        /// <summary>
        /// The same instance as DEFAULT, as INTRO_1 is the same instance as REGION_ZOOM[1].
        /// </summary>
        public static readonly CameraState INTRO_3 = DEFAULT;
    }
}
