/*
 * Disk cache for HTTP responses received over the socket connection, keyed by each request's
 * identifier. Each response lives in its own file named by an increasing index in hex. A binary
 * index file lists identifier, index, last access, ETag and expiry for each entry. The constructor
 * loads that index into the dictionary, drops stale, expired or orphaned entries, schedules
 * deletion of unreferenced files and rewrites the index compactly. Store removes the old entry at
 * once and writes the new file on the thread pool, then appends to the index and re-adds the
 * entry; cacheLock guards the dictionary and counter across those threads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace drataVio.core.caching
{
    public sealed class SocketHttpCache : SocketHttpCacheInterface
    {
        private const string SOCKET_CACHE_FOLDER = "SocketHttpCache";
        private const string CACHE_INDEX = "SocketCache";

        /// <summary>
        /// Highest index seen or issued; new entries take the next value, so file names never
        /// repeat one recorded in the index.
        /// </summary>
        private ulong lastCacheIdx;
        private readonly Dictionary<string, SocketHttpCacheEntity> cache = new Dictionary<string, SocketHttpCacheEntity>();
        private readonly object cacheLock = new object();
        private readonly string cacheFolder;

        private SocketHttpCache()
        {
            var appDataFolder = UnityEngine.Application.persistentDataPath;

            if (!Directory.Exists(appDataFolder))
            {
                Directory.CreateDirectory(appDataFolder);
            }

            cacheFolder = Path.Combine(appDataFolder, SOCKET_CACHE_FOLDER);

            if (!Directory.Exists(cacheFolder))
            {
                Directory.CreateDirectory(cacheFolder);
            }

            // Reading fills the dictionary and the counter first. Rewriting afterwards replaces
            // the appended history with one header and one record per surviving entry.
            ReadAndMaintainIndex();
            WriteIndex();
        }

        public SocketHttpCacheEntity TryGetCacheEntity(SocketHttpCacheable cacheable)
        {
            lock (cacheLock)
            {
                // Misses while a Store for the same identifier is still writing, because Store
                // removes the entry before the background write re-adds it.
                return cache.TryGetValue(cacheable.GetIdentifier(), out var entity)
                    ? entity : null;
            }
        }

        /// <summary>
        /// Accepts only non-null responses with status 200 to 399, other than 304, that carry an
        /// etag or expires header. For example, 200 with an etag passes, while 404 or 304 do not.
        /// </summary>
        private static bool IsCacheable(SocketConnection.HttpSocketResponse response)
        {
            if (response == null || response.response == null)
            {
                return false;
            }

            if (response.statusCode < 200 || response.statusCode >= 400)
            {
                return false;
            }

            if (response.statusCode == 304)
            {
                return false;
            }

            if (!response.headers.ContainsKey("etag") && !response.headers.ContainsKey("expires"))
            {
                return false;
            }

            return true;
        }

        public void Store(SocketHttpCacheable cacheable,
            SocketConnection.HttpSocketResponse response, string serializedResponse = null)
        {
            if (!IsCacheable(response))
            {
                return;
            }

            var identifier = cacheable.GetIdentifier();

            // Checked after the cacheability test, so an empty identifier throws only for
            // responses that would be stored.
            if (string.IsNullOrEmpty(identifier))
            {
                throw new InvalidOperationException("identifier is empty");
            }

            ulong storeCacheIdx;
            lock (cacheLock)
            {
                // The old entry leaves the dictionary before the new file exists. The index is
                // taken under the same lock, so concurrent stores get distinct numbers.
                cache.Remove(identifier);
                storeCacheIdx = ++lastCacheIdx;
            }

            WriteCache(identifier, storeCacheIdx, response, serializedResponse);
        }

        /// <summary>
        /// Runs on the thread pool, so Store returns before anything reaches disk. Without a
        /// serialized string the entity writes the response as JSON; otherwise the string is copied
        /// in as UTF-8 bytes. Files open with CreateNew, which throws if the name exists, and any
        /// exception is swallowed, leaving the identifier uncached.
        /// </summary>
        private void WriteCache(string identifier, ulong storeCacheIdx, SocketConnection.HttpSocketResponse response, string serializedResponse)
        {
            ThreadPool.QueueUserWorkItem(_ =>
            {
                try
                {
                    SocketHttpCacheEntity cacheEntity = new SocketHttpCacheEntity(this, storeCacheIdx, response);

                    if (serializedResponse == null)
                    {
                        cacheEntity.StoreResponse(response);
                    }
                    else
                    {
                        using MemoryStream serializedResponseMemStream = new MemoryStream(Encoding.UTF8.GetBytes(serializedResponse));
                        using Stream cacheEntityStream = OpenEntity(cacheEntity.Name, FileMode.CreateNew);
                        Utilities.CopyTo(serializedResponseMemStream, cacheEntityStream);
                    }

                    // Appending to the index comes before publishing the entry, so lookups only
                    // find entries written by this path once they are recorded on disk.
                    AddToIndex(identifier, cacheEntity);

                    lock (cacheLock)
                    {
                        cache.Add(identifier, cacheEntity);
                    }
                }
                catch (Exception)
                {
                    // ignored
                }
            });
        }

        private Stream OpenIndexFile(FileMode fileMode)
        {
            return new BufferedStream(new FileStream(Path.Combine(cacheFolder, CACHE_INDEX), fileMode));
        }

        /// <summary>
        /// Appends one record without a header; the header only comes from WriteIndex, which the
        /// constructor runs before any Store can happen.
        /// </summary>
        private void AddToIndex(string identifier, SocketHttpCacheEntity cacheEntity)
        {
            using var file = new BinaryWriter(OpenIndexFile(FileMode.Append));
            WriteEntity(file, identifier, cacheEntity);
        }

        /// <summary>
        /// Record layout, in order: length-prefixed identifier, UInt64 index, last access as a
        /// ToBinary Int64, ETag string, then expiry as a ToBinary Int64. ReadAndMaintainIndex reads
        /// the fields back in exactly this order.
        /// </summary>
        private static void WriteEntity(BinaryWriter file, string identifier, SocketHttpCacheEntity cacheEntity)
        {
            file.Write(identifier);
            file.Write(cacheEntity.cacheIdx);
            file.Write(cacheEntity.lastAccess.ToBinary());
            file.Write(cacheEntity.etag);
            file.Write(cacheEntity.expires.ToBinary());
        }

        private void ReadAndMaintainIndex()
        {
            // все файлы
            var allFiles = new HashSet<string>(Directory.GetFiles(cacheFolder)
                .Select(Path.GetFileName).Where(v => v != CACHE_INDEX));

            var nowUniversal = DateTime.UtcNow;
            var oldDataThreshold = DateTime.UtcNow.Subtract(TimeSpan.FromDays(7));

            // чтение индекса
            int entitiesReaded = -1;
            using (var file = new BinaryReader(OpenIndexFile(FileMode.OpenOrCreate)))
            {
                while (file.BaseStream.Position < file.BaseStream.Length)
                {
                    // entitiesReaded at -1 means the header is still unread; the first pass reads
                    // it and moves the count to 0.
                    if (entitiesReaded == -1)
                    {
                        var signature = file.ReadString();

                        // A wrong signature or a different app version stops reading and leaves
                        // the dictionary empty. Every cache file is then deleted and the index
                        // restarts under the current version.
                        if (signature != "SC")
                        {
                            UnityEngine.Debug.LogWarning("wrong signature = " + signature + " <> SC");
                            break;
                        }

                        var appVersion = file.ReadString();

                        if (appVersion != App.APP_VERSION)
                        {
                            break;
                        }

                        entitiesReaded++;

                        continue;
                    }

                    var identifier = file.ReadString();
                    var cacheIdx = file.ReadUInt64();
                    var lastAccess = DateTime.FromBinary(file.ReadInt64());
                    var etag = file.ReadString();
                    var expires = DateTime.FromBinary(file.ReadInt64());

                    entitiesReaded++;

                    // The counter tracks every record, even ones skipped below, so new file names
                    // stay above any index ever recorded.
                    if (cacheIdx > lastCacheIdx)
                    {
                        lastCacheIdx = cacheIdx;
                    }

                    // Entries last accessed more than 7 days ago are dropped.
                    if (lastAccess < oldDataThreshold)
                    {
                        continue;
                    }

                    // An expiry of DateTime.MinValue means none was given; an expired entry
                    // survives only if it has an ETag.
                    if (expires != DateTime.MinValue
                        && expires < nowUniversal
                        && string.IsNullOrEmpty(etag))
                    {
                        continue;
                    }

                    // Records whose file is missing from the folder are skipped. The file name is
                    // the index in uppercase hex, e.g. 26 is "1A".
                    if (string.IsNullOrEmpty(identifier) || !allFiles.Contains(cacheIdx.ToString("X")))
                    {
                        continue;
                    }

                    // For duplicate identifiers, which appending produces, the record with the
                    // higher index wins regardless of its position in the file.
                    if (cache.TryGetValue(identifier, out var existingCacheEntity)
                        && cacheIdx > existingCacheEntity.cacheIdx)
                    {
                        cache[identifier] = new SocketHttpCacheEntity(this, cacheIdx, lastAccess, etag, expires);
                    }
                    else if (existingCacheEntity == null)
                    {
                        cache.Add(identifier, new SocketHttpCacheEntity(this, cacheIdx, lastAccess, etag, expires));
                    }
                }
            }

            // Files named by no kept entry, including those of dropped records, are deleted in the
            // background.
            var shouldDelete = allFiles.Except(cache.Values.Select(v => v.Name));

            if (shouldDelete.Any())
            {
                DeleteCacheFiles(shouldDelete);
            }
        }

        /// <summary>
        /// Deletion runs on the thread pool, and the sequence passed in is enumerated there, not
        /// here.
        /// </summary>
        private void DeleteCacheFiles(IEnumerable<string> filesToDelete)
        {
            ThreadPool.QueueUserWorkItem(_ =>
            {
                var deleted = new List<string>();
                foreach (var fileNameToDelete in filesToDelete)
                {
                    deleted.Add(fileNameToDelete);
                    File.Delete(Path.Combine(cacheFolder, fileNameToDelete));
                }
            });
        }

        private void WriteIndex()
        {
            // Create truncates the file, so the index then holds only the header and the current
            // dictionary.
            using var file = new BinaryWriter(OpenIndexFile(FileMode.Create));
            file.Write("SC");
            file.Write(App.APP_VERSION);

            foreach (var item in cache)
            {
                WriteEntity(file, item.Key, item.Value);
            }
        }

        private Stream OpenEntity(string name, FileMode fileMode)
        {
            return new BufferedStream(new FileStream(Path.Combine(cacheFolder, name), fileMode));
        }

        /// <summary>
        /// CreateNew throws if a file of that name already exists.
        /// </summary>
        public void SaveObjectToCache(string name, SocketConnection.HttpSocketResponse response)
        {
            using var file = new StreamWriter(OpenEntity(name, FileMode.CreateNew));
            new JsonSerializer().Serialize(file, response);
        }

        /// <summary>
        /// Opens the entity file and deserializes it as JSON; a missing file throws rather than
        /// returning null.
        /// </summary>
        public SocketConnection.HttpSocketResponse ReadObjectFromCache(string name)
        {
            using var file = new JsonTextReader(new StreamReader(OpenEntity(name, FileMode.Open)));
            return new JsonSerializer().Deserialize<SocketConnection.HttpSocketResponse>(file);
        }

        /// <summary>
        /// Any failure creating the folders or reading the index is logged and yields a cache that
        /// stores nothing.
        /// </summary>
        public static SocketHttpCacheInterface GetCacheService()
        {
            try
            {
                return new SocketHttpCache();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError(e);
                return new SocketHttpCacheDummy();
            }
        }
    }
}
