/*
 * Thin wrappers over Unity PlayerPrefs. Each set or delete calls Save straight after, so the
 * change is written to disk at once rather than left pending.
 */
using UnityEngine;

namespace drataVio.core
{
    public static class DataStore
    {
        public static int GetInt(string key, int def = 0)
        {
            return PlayerPrefs.GetInt(key, def);
        }

        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
            PlayerPrefs.Save();
        }

        public static string GetString(string key, string def = null)
        {
            // The HasKey check returns the caller's default, null unless one is given, when the
            // key is missing.
            return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key) : def;
        }

        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
            PlayerPrefs.Save();
        }

        public static void DeleteKey(string key)
        {
            PlayerPrefs.DeleteKey(key);
            PlayerPrefs.Save();
        }
    }
}
