// Stand-in for the Unity engine (UnityEngine): only what the game calls. See the README.
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    // The host's own answers; there is no graphics device (Unity's "Null Device", as with -nographics).
    public static class SystemInfo
    {
        public static string deviceName => Environment.MachineName;
        public static string deviceModel => Read("/sys/class/dmi/id/product_name") ?? RuntimeInformation.OSArchitecture.ToString();
        public static string deviceUniqueIdentifier => Read("/etc/machine-id") ?? "n/a";
        public static string operatingSystem => RuntimeInformation.OSDescription;
        public static string processorType => RuntimeInformation.ProcessArchitecture.ToString();
        public static int processorCount => Environment.ProcessorCount;
        public static string graphicsDeviceName => "Null Device";
        public static string graphicsDeviceVendor => "Unity Technologies";
        public static int graphicsMemorySize => 0;

        // MB of memory, from /proc/meminfo's "MemTotal: N kB".
        public static int systemMemorySize
        {
            get
            {
                var line = Read("/proc/meminfo")?.Split('\n').FirstOrDefault(l => l.StartsWith("MemTotal:"));
                return line != null && long.TryParse(new string(line.Where(char.IsDigit).ToArray()), out var kb) ? (int)(kb / 1024) : 0;
            }
        }

        // Without a GPU only uncompressed formats can be used.
        public static bool SupportsTextureFormat(TextureFormat format) =>
            !new[] { "DXT", "ETC", "ASTC", "PVRTC", "BC", "EAC" }.Any(p => format.ToString().StartsWith(p));

        static string Read(string path)
        {
            try { return File.Exists(path) ? File.ReadAllText(path).Trim() : null; }
            catch (IOException) { return null; }
            catch (UnauthorizedAccessException) { return null; }
        }
    }
}
