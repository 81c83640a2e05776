// Stand-in for the Unity engine (UnityEngine): only what the game calls. See the README.
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWW : YieldInstruction
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task<byte[]> download;

        public WWW(string url) { download = client.GetByteArrayAsync(url); }

        public bool isDone => download.IsCompleted;
        public byte[] bytes => download.Status == TaskStatus.RanToCompletion ? download.Result : new byte[0];

        internal override bool Ready => isDone;

        public void LoadImageIntoTexture(Texture2D texture) => texture.LoadImage(bytes);
    }
}
