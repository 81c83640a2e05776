// Stand-in for the Unity engine (UnityEngine): only what the game calls. See the README.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private static readonly int MainTex = Shader.PropertyToID("_MainTex");
        private readonly Dictionary<int, Texture> _textures = new Dictionary<int, Texture>();
        private readonly Dictionary<int, Vector2> _offsets = new Dictionary<int, Vector2>();
        private readonly Dictionary<int, Vector2> _scales = new Dictionary<int, Vector2>();

        public Shader shader { get; set; }
        /// <summary>
        /// The color is kept here whatever the shader holds. Unity reads and writes the shader's
        /// _Color property, and logs an error when the shader has none.
        /// </summary>
        public Color color { get; set; } = Color.white;

        private Material()
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            color = source.color;
            name = source.name;
            _textures = new Dictionary<int, Texture>(source._textures);
            _offsets = new Dictionary<int, Vector2>(source._offsets);
            _scales = new Dictionary<int, Vector2>(source._scales);
        }

        public Texture mainTexture
        {
            get => GetTexture(MainTex);
            set => SetTexture(MainTex, value);
        }

        public Texture GetTexture(int nameID) => _textures.TryGetValue(nameID, out var t) ? t : null;
        public void SetTexture(int nameID, Texture value) => _textures[nameID] = value;
        public void SetTextureOffset(string name, Vector2 value) => SetTextureOffset(Shader.PropertyToID(name), value);
        public void SetTextureOffset(int nameID, Vector2 value) => _offsets[nameID] = value;
        public void SetTextureScale(int nameID, Vector2 value) => _scales[nameID] = value;
    }
}
