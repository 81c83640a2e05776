// Stand-in for the Unity engine (UnityEngine): only what the game calls. See the README.
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's curve, this one has no wrap modes, so it never loops or ping-pongs.
    /// </summary>
    [Serializable]
    public class AnimationCurve
    {
        readonly Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = (keys ?? new Keyframe[0]).OrderBy(k => k.time).ToArray();
        }

        // Clamped at both ends; cubic Hermite between keys, stepped where a tangent is infinite.
        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            var last = keys[keys.Length - 1];
            if (time >= last.time) return last.value;
            int i = 0;
            while (keys[i + 1].time < time) i++;
            Keyframe k0 = keys[i], k1 = keys[i + 1];
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;
            float dt = k1.time - k0.time, t = (time - k0.time) / dt, t2 = t * t, t3 = t2 * t;
            return (2f * t3 - 3f * t2 + 1f) * k0.value + (t3 - 2f * t2 + t) * k0.outTangent * dt
                 + (-2f * t3 + 3f * t2) * k1.value + (t3 - t2) * k1.inTangent * dt;
        }
    }
}
