// Replacement for Unity.IO.Compression (the GZip port for Unity), handing the work on to System.IO.Compression.
namespace Unity.IO.Compression
{
    public enum CompressionMode
    {
        /// <summary>
        /// Only Decompress exists here, while the Unity.IO.Compression enum also has Compress.
        /// </summary>
        Decompress = System.IO.Compression.CompressionMode.Decompress,
    }
}
