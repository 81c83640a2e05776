// Stand-in for the Unity engine (UnityEngine): only what the game calls. See the README.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    // Keeps its parameters and the state last played on each layer; there is no controller to run.
    public class Animator : Behaviour
    {
        private readonly Dictionary<int, object> _parameters = new Dictionary<int, object>();
        private readonly Dictionary<int, AnimatorStateInfo> _states = new Dictionary<int, AnimatorStateInfo>();

        public float speed { get; set; } = 1f;

        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (var b in Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (0u - (crc & 1)));
            }
            return (int)~crc;
        }

        private T Get<T>(int id) => _parameters.TryGetValue(id, out var v) && v is T t ? t : default;

        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        /// <summary>
        /// No controller consumes a trigger here, so it stays true until ResetTrigger; in Unity a
        /// transition that fires resets it.
        /// </summary>
        public void SetTrigger(int id) => _parameters[id] = true;
        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
        public void SetBool(int id, bool value) => _parameters[id] = value;
        public void SetInteger(string name, int value) => SetInteger(StringToHash(name), value);
        public void SetInteger(int id, int value) => _parameters[id] = value;
        public int GetInteger(string name) => Get<int>(StringToHash(name));
        public bool GetBool(string name) => Get<bool>(StringToHash(name));
        public void ResetTrigger(string name) => _parameters[StringToHash(name)] = false;
        public void SetFloat(string name, float value) => _parameters[StringToHash(name)] = value;

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            _states[layer < 0 ? 0 : layer] = new AnimatorStateInfo(StringToHash(stateName), normalizedTime);
        }

        /// <summary>
        /// The transition duration is ignored and the state is switched at once, unlike Unity,
        /// which blends over that time.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration, int layer = -1) => Play(stateName, layer);

        /// <summary>
        /// The normalizedTime given to Play is returned unchanged, because no state advances here
        /// as it does in Unity.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return _states.TryGetValue(layerIndex, out var info) ? info : default;
        }
    }
}
