// Stand-in for the Unity engine (UnityEngine): only what the game calls. See the README.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    // Text assets are files under src/Resources/ (the folder UNITY_RESOURCES_PATH names, else src/Resources found from
    // the current directory upwards); any other asset, which is not on this host, is a blank placeholder.
    public static class Resources
    {
        static readonly Dictionary<(Type, string), Object> loaded = new Dictionary<(Type, string), Object>();

        public static T Load<T>(string path) where T : Object
        {
            if (loaded.TryGetValue((typeof(T), path), out var asset) && asset) return (T)asset;
            var name = Path.GetFileName(path);
            if (typeof(T) == typeof(TextAsset))
            {
                var file = Find(path);
                if (file == null) return null;
                asset = new TextAsset(File.ReadAllText(file)) { name = name };
            }
            else if (typeof(T) == typeof(GameObject) || typeof(Component).IsAssignableFrom(typeof(T)))
            {
                var go = new GameObject(name) { _scene = default };
                asset = typeof(T) == typeof(GameObject) ? go : go.AddComponent(typeof(T));
                go.SetActive(typeof(T) == typeof(GameObject));
            }
            else
            {
                asset = (Object)Object.NewInstance(typeof(T));
                asset.name = name;
            }
            return (T)(loaded[(typeof(T), path)] = asset);
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object => Object.live.OfType<T>().ToArray();

        static string Find(string path)
        {
            var root = Environment.GetEnvironmentVariable("UNITY_RESOURCES_PATH");
            for (var dir = new DirectoryInfo(Directory.GetCurrentDirectory()); root == null && dir != null; dir = dir.Parent)
                if (Directory.Exists(Path.Combine(dir.FullName, "src", "Resources"))) root = Path.Combine(dir.FullName, "src", "Resources");
            var full = root == null ? null : Path.Combine(root, path);
            var folder = full == null ? null : Path.GetDirectoryName(full);
            return folder != null && Directory.Exists(folder)
                ? Directory.GetFiles(folder, Path.GetFileName(full) + ".*").OrderBy(f => f).FirstOrDefault()
                : null;
        }
    }
}
