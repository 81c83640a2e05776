// Stand-in for the Unity engine (UnityEngine.Audio): only what the game calls. See the README.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    // Keeps the exposed parameters set on it.
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> _values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            _values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => _values.TryGetValue(name, out value);
    }
}
