/*
 * Produces a hashed device identifier on Android and pairs it with a persisted server token. Get
 * tries its sources in a fixed order: the telephony device ID, then the Android ID, then the wlan0
 * MAC address, then random bytes. It wraps the first non-empty one in an instance tagged with its
 * UdidType, MD5-hashed into 32 lowercase hex characters. Every instance loads the stored record on
 * construction, and GetToken, MaybeUpdate and Delete forward to it. So a token comes back only
 * when the record holds one saved under the current device model. GetAdditionalDeviceInfos
 * collects hardware details and all three hashed raw identifiers, whichever one was chosen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace drataVio.core
{
    public sealed class DeviceIdentifier
    {
        private UdidType udidType;
        private string udid;
        /// <summary>
        /// Comes from the identifier file in the constructor, or is a fresh record when loading
        /// yields null. A fresh record reports a different device, so GetToken gives an empty
        /// string.
        /// </summary>
        private DeviceIdentifierStorageInterface storage;

        /// <summary>
        /// Closed set of named identifier sources: the private constructor prevents new values, and
        /// ToString gives the name that storage compares and saves.
        /// </summary>
        public sealed class UdidType
        {
            public static readonly UdidType OWN_DEVICE_ID = new UdidType("ownDeviceID");
            public static readonly UdidType OWN_ANDROID_ID = new UdidType("ownAndroidID");
            public static readonly UdidType OWN_MAC = new UdidType("ownMac");
            public static readonly UdidType OWN_RANDOM = new UdidType("ownRandom");
            public static readonly UdidType WEBGL = new UdidType("webgl");
            public static readonly UdidType UNITY = new UdidType("unity");

            private readonly string name;

            private UdidType(string name)
            {
                this.name = name;
            }

            public override string ToString()
            {
                return name;
            }
        }
        public DeviceIdentifier(UdidType udidType, string udid)
        {
            this.udidType = udidType;
            this.udid = udid;
            // Each instance reads the stored record anew, so an instance sees the file as it was
            // when it was built.
            storage = DeviceIdentifierStorage.TryReadFromFile();
        }

        public string GetUdidType()
        {
            return udidType.ToString();
        }

        public string GetUdid()
        {
            return udid;
        }

        public string GetToken()
        {
            // A record whose saved model differs from SystemInfo.deviceModel, or whose token is
            // empty, yields an empty string rather than null.
            if (!storage.IsSameDevice() || string.IsNullOrEmpty(storage.GetToken()))
            {
                return string.Empty;
            }

            return storage.GetToken() ?? string.Empty;
        }

        /// <summary>
        /// Fixed platform label, returned the same whatever platform is running.
        /// </summary>
        public string GetPlatformName()
        {
            return "androidGoogle";
        }

        /// <summary>
        /// True when the stored token, udid type, udid or app version differed and the record was
        /// rewritten; false when all four matched.
        /// </summary>
        public bool MaybeUpdate(string newToken)
        {
            return storage.MaybeUpdate(this, newToken);
        }

        public void Delete()
        {
            storage.Delete();
        }

        /// <summary>
        /// Builds a new dictionary on each call. Memory is system and graphics megabytes joined by
        /// a dot, and screen reads like 1080x1920@420 from width, height and DPI.
        /// </summary>
        public Dictionary<string, string> GetAdditionalDeviceInfos()
        {

            Dictionary<string, string> infos = new Dictionary<string, string>();
            infos.Add("name", SystemInfo.deviceName);
            infos.Add("model", SystemInfo.deviceModel);
            infos.Add("os", SystemInfo.operatingSystem);
            infos.Add("memory", SystemInfo.systemMemorySize + "." + SystemInfo.graphicsMemorySize);
            infos.Add("screen", Screen.width + "x" + Screen.height + "@" + Screen.dpi);
            infos.Add("gpu", SystemInfo.graphicsDeviceVendor + "." + SystemInfo.graphicsDeviceName);
            infos.Add("cpu", SystemInfo.processorType + "." + SystemInfo.processorCount);

            // Only ETC2 and ASTC 6x6 support are listed, as space-separated words with the
            // trailing space trimmed. A device with both gives "etc2 astc", and one with neither
            // gives an empty string.
            string formats = string.Empty;
            if (SystemInfo.SupportsTextureFormat(TextureFormat.ETC2_RGBA8))
            {
                formats += "etc2 ";
            }
            if (SystemInfo.SupportsTextureFormat(TextureFormat.ASTC_RGBA_6x6))
            {
                formats += "astc ";
            }
            infos.Add("formats", formats.TrimEnd(' '));

            infos.Add("unityUdid", SystemInfo.deviceUniqueIdentifier);
            // All three raw identifiers are hashed here, independently of the one Get picked. The
            // MAC is hashed as read, colons included, so its value differs from an OWN_MAC udid
            // built from the same address.
            infos.Add("deviceIdentifier", GetMd5Hash(GetAndroidDeviceID()));
            infos.Add("androidID", GetMd5Hash(GetAndroidID()));
            infos.Add("mac", GetMd5Hash(GetAndroidMac()));

            return infos;
        }

        public static DeviceIdentifier Get()
        {
            return GenerateAndroidDeviceUniqueIdentifier();
        }

        private static DeviceIdentifier GenerateAndroidDeviceUniqueIdentifier()
        {
            // The null-coalescing chain stops at the first source returning a non-null identifier.
            // The random fallback always builds one, so Get never returns null.
            return GetAndroidDeviceIdentifier() ?? GetAndroidIdentifier() ?? GetAndroidMacAddressIdentifier() ?? RandomIdentifier(32);
        }

        private static DeviceIdentifier GetAndroidDeviceIdentifier()
        {
            var deviceID = GetAndroidDeviceID();

            // A null or empty raw ID yields null so the chain moves on to the next source.
            return string.IsNullOrEmpty(deviceID) ? null
                : new DeviceIdentifier(UdidType.OWN_DEVICE_ID, GetMd5Hash(deviceID));
        }

        /// <summary>
        /// Reaches the current activity through JNI and asks the telephony system service for its
        /// device ID. If that last call throws, an empty string is returned.
        /// </summary>
        private static string GetAndroidDeviceID() {
            AndroidJavaClass unityPlayer =
                new AndroidJavaClass("com.unity3d.player.UnityPlayer");

            AndroidJavaObject currentActivity =
                unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

            AndroidJavaClass context =
                new AndroidJavaClass("android.content.Context");

            string telephonyService =
                context.GetStatic<string>("TELEPHONY_SERVICE");

            AndroidJavaObject telephonyManager =
                currentActivity.Call<AndroidJavaObject>("getSystemService", telephonyService);

            try {
                return telephonyManager.Call<string>("getDeviceId");
            } catch (Exception)
            {
                return String.Empty;
            }
        }

        private static DeviceIdentifier GetAndroidIdentifier()
        {
            var androidID = GetAndroidID();

            return string.IsNullOrEmpty(androidID) ? null
                : new DeviceIdentifier(UdidType.OWN_ANDROID_ID, GetMd5Hash(androidID));
        }

        /// <summary>
        /// Reads the secure ANDROID_ID setting through the activity's content resolver; a null or
        /// empty result makes GetAndroidIdentifier fall through.
        /// </summary>
        private static string GetAndroidID() {
            AndroidJavaClass unityPlayer =
                new AndroidJavaClass("com.unity3d.player.UnityPlayer");

            AndroidJavaObject currentActivity =
                unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

            AndroidJavaClass settings =
                new AndroidJavaClass("android.provider.Settings$Secure");

            string android_id_string =
                settings.GetStatic<string>("ANDROID_ID");

            AndroidJavaObject contentResolver =
                currentActivity.Call<AndroidJavaObject>("getContentResolver");

            return settings.CallStatic<string>("getString", contentResolver, android_id_string);
        }

        private static DeviceIdentifier GetAndroidMacAddressIdentifier()
        {
            var mac = GetAndroidMac();

            // Colons are stripped before hashing, so the 17-character colon form is hashed as its
            // 12 hex digits.
            return string.IsNullOrEmpty(mac) ? null
                : new DeviceIdentifier(UdidType.OWN_MAC, GetMd5Hash(mac.Replace(":", String.Empty)));
        }

        /// <summary>
        /// Reads the first line of the wlan0 sysfs address file; a missing or unreadable file gives
        /// an empty string.
        /// </summary>
        private static string GetAndroidMac() {
            try {
                using (StreamReader file = new StreamReader("/sys/class/net/wlan0/address")) {
                    var str = file.ReadLine();
                    file.Close();
                    return str;
                }
            } catch (Exception) {
                return String.Empty;
            }
        }

        /// <summary>
        /// Draws 16 bytes from a cryptographic RNG, Base64-encodes them into 24 characters and
        /// hashes that. Each call therefore produces a different identifier.
        /// </summary>
        private static DeviceIdentifier RandomIdentifier(int length) {
            var randomBytes = new byte[16];
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(randomBytes);
            }
            return new DeviceIdentifier(UdidType.OWN_RANDOM, GetMd5Hash(Convert.ToBase64String(randomBytes)));
        }

        /// <summary>
        /// Null or empty input returns an empty string instead of a hash, so failed sources stay
        /// empty in GetAdditionalDeviceInfos. Otherwise the 16-byte MD5 digest of the input's
        /// default-encoding bytes is written as 32 lowercase hex digits.
        /// </summary>
        private static string GetMd5Hash(string input) {

            if (string.IsNullOrEmpty(input))
            {
                return String.Empty;
            }

            MD5CryptoServiceProvider x = new MD5CryptoServiceProvider();
            byte[] bs = System.Text.Encoding.Default.GetBytes(input);
            bs = x.ComputeHash(bs);
            System.Text.StringBuilder s = new System.Text.StringBuilder();
            foreach (byte b in bs)
            {
                s.Append(b.ToString("x2"));
            }
            return s.ToString();
        }
    }
}
