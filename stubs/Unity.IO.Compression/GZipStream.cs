// Replacement for Unity.IO.Compression (the GZip port for Unity), handing the work on to System.IO.Compression.
using System.IO;

namespace Unity.IO.Compression
{
    public class GZipStream : System.IO.Compression.GZipStream
    {
        public GZipStream(Stream stream, CompressionMode mode)
            : base(stream, (System.IO.Compression.CompressionMode)mode)
        {
        }
    }
}
