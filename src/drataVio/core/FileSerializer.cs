/*
 * Stores objects as JSON files in a "data" folder under Unity's persistent data path. The
 * non-generic base holds the shared path and file deletion, and FileSerializer<T> loads and saves
 * one type with a default Newtonsoft JsonSerializer. Each operation catches and logs its own
 * exceptions, so failures show up as a null from Load or as a save that did nothing, not as errors
 * thrown to the caller.
 */
using System;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;

namespace drataVio.core
{
    public abstract class FileSerializer
    {
        /// <summary>
        /// Computed once when the class is first used, and shared by every serializer type.
        /// </summary>
        protected static readonly string storagePath = Path.Combine(Application.persistentDataPath, "data");

        protected FileSerializer() {}

        public static void Delete(string filename) {
            try {
                File.Delete(Path.Combine(storagePath, filename));
            }
            catch (Exception e) {
                Debug.LogException(e);
            }
        }
    }

    public class FileSerializer<T> : FileSerializer where T : class
    {
        public T Load(string filename) {
            try {
                var filePath = Path.Combine(storagePath, filename);
                // A missing file returns null, just like a read or parse failure, so callers
                // cannot tell the two apart.
                if (!File.Exists(filePath)) {
                    return null;
                }
                using (var reader = new JsonTextReader(File.OpenText(filePath))) {
                    var serializer = new JsonSerializer();
                    return serializer.Deserialize<T>(reader);
                }
            }
            catch (Exception e) {
                Debug.LogException(e);
                return null;
            }
        }

        public void Save(string filename, T obj) {
            try {
                if (!Directory.Exists(storagePath)) {
                    Directory.CreateDirectory(storagePath);
                }
                // CreateText overwrites any existing file of that name.
                using (var writer = File.CreateText(Path.Combine(storagePath, filename))) {
                    var serializer = new JsonSerializer();
                    serializer.Serialize(writer, obj);
                }
            }
            catch (Exception e) {
                Debug.LogException(e);
            }
        }

        /// <summary>
        /// Keeps one file for a family of names: every file matching pattern is deleted before
        /// filename is written, including filename itself if it matches.
        /// </summary>
        public void SaveOne(string filename, string pattern, T obj) {
            try {
                if (!Directory.Exists(storagePath)) {
                    Directory.CreateDirectory(storagePath);
                } else {
                    var sb = new StringBuilder();
                    sb.Append("SaveOne(").Append(filename).Append(", ").Append(pattern).Append(") - ");
                    // Deletion runs only when the folder already existed, since a newly created
                    // folder is empty.
                    foreach (var f in Directory.GetFiles(storagePath, pattern)) {
                        var fi = new FileInfo(f);
                        var size = fi.Length;
                        fi.Delete();
                        sb.Append(Path.GetFileName(f)).Append(" (").Append(size / 1024).Append(" kb) ");
                    }
                }
                using (var writer = File.CreateText(Path.Combine(storagePath, filename))) {
                    var serializer = new JsonSerializer();
                    serializer.Serialize(writer, obj);
                }
            }
            catch (Exception e) {
                Debug.LogException(e);
            }
        }
    }
}
