// Stand-in for the Unity engine (UnityEngine): only what the game calls. See the README.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        // as a scene holds it: one material (a blank placeholder)
        private Material[] _materials = { new Material((Shader)null) };
        private readonly HashSet<Material> _instances = new HashSet<Material>();

        public bool enabled { get; set; } = true;

        public Material[] sharedMaterials
        {
            get => (Material[])_materials.Clone();
            set => _materials = (Material[])(value ?? new Material[0]).Clone();
        }

        public Material sharedMaterial
        {
            get => _materials.Length > 0 ? _materials[0] : null;
            set
            {
                if (_materials.Length == 0) _materials = new Material[1];
                _materials[0] = value;
            }
        }

        // As in Unity, reading material(s) gives this renderer its own copies of the shared materials.
        public Material material
        {
            get
            {
                if (_materials.Length == 0) _materials = new[] { new Material((Shader)null) };
                _materials[0] = Instance(_materials[0]);
                return _materials[0];
            }
        }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < _materials.Length; i++) _materials[i] = Instance(_materials[i]);
                return (Material[])_materials.Clone();
            }
        }

        private Material Instance(Material m)
        {
            if (m == null || _instances.Contains(m)) return m;
            var copy = new Material(m) { name = m.name + " (Instance)" };
            _instances.Add(copy);
            return copy;
        }
    }
}
