// Stand-in for the Unity engine (UnityEngine): only what the game calls. See the README.
namespace UnityEngine
{
    public enum TextureFormat
    {
        RGBA32 = 4,
        DXT1 = 10,
        ETC2_RGBA8 = 47,
        ASTC_RGBA_6x6 = 50
    }

    public class Texture2D : Texture
    {
        public TextureFormat format { get; }
        private Color32[] _pixels;

        private Texture2D() : this(1, 1)
        {
        }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        /// <summary>
        /// mipChain is ignored in this stub, while in Unity it decides whether the texture gets
        /// mipmaps.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            format = textureFormat;
        }

        // Takes the size from the PNG or JPEG header; the pixels stay blank.
        public bool LoadImage(byte[] data)
        {
            if (data == null) return false;
            int w = 0, h = 0;
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                w = BigEndian(data, 16, 4);
                h = BigEndian(data, 20, 4);
            }
            else if (data.Length >= 4 && data[0] == 0xFF && data[1] == 0xD8)
            {
                for (int i = 2; i + 9 < data.Length && data[i] == 0xFF;)
                {
                    int marker = data[i + 1];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        h = BigEndian(data, i + 5, 2);
                        w = BigEndian(data, i + 7, 2);
                        break;
                    }
                    i += 2 + BigEndian(data, i + 2, 2);
                }
            }
            if (w <= 0 || h <= 0) return false;
            width = w;
            height = h;
            _pixels = null;
            return true;
        }

        private static int BigEndian(byte[] data, int offset, int count)
        {
            int v = 0;
            for (int i = 0; i < count; i++) v = (v << 8) | data[offset + i];
            return v;
        }

        public Color32[] GetPixels32()
        {
            return (Color32[])Pixels().Clone();
        }

        public Color GetPixel(int x, int y)
        {
            // Coordinates outside the texture are always clamped here, while Unity clamps or
            // repeats them according to the texture's wrap mode.
            x = System.Math.Clamp(x, 0, width - 1);
            y = System.Math.Clamp(y, 0, height - 1);
            return Pixels()[y * width + x];
        }

        private Color32[] Pixels()
        {
            return _pixels ??= new Color32[width * height];
        }
    }
}
