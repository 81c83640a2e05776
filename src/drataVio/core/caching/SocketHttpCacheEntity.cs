/*
 * Metadata for one cached response, with access to its file through the owning cache. One
 * constructor restores an entry from an index record. The other builds a new entry from a live
 * response, stamping the current UTC time and reading the ETag and Expires headers. Name turns the
 * index into the file name that both the cache and the entity use.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace drataVio.core.caching
{
    public sealed class SocketHttpCacheEntity
    {
        private readonly SocketHttpCache cache;

        public readonly ulong cacheIdx;
        public readonly DateTime lastAccess;
        public readonly string etag;
        public readonly DateTime expires;

        public SocketHttpCacheEntity(SocketHttpCache _cache,
            ulong _cacheIdx, DateTime _lastAccess, string _etag, DateTime _expires)
        {
            cache = _cache;
            cacheIdx = _cacheIdx;
            lastAccess = _lastAccess;
            etag = _etag;
            expires = _expires;
        }

        public SocketHttpCacheEntity(SocketHttpCache _cache,
            ulong _cacheIdx, SocketConnection.HttpSocketResponse _response)
        {
            cache = _cache;
            cacheIdx = _cacheIdx;
            lastAccess = DateTime.UtcNow;
            // A missing etag header becomes an empty string. A missing or unparsable expires
            // header becomes DateTime.MinValue, which the index reader treats as no expiry.
            etag = ParseStringHeader(_response.headers, "etag");
            expires = ParseDateTimeHeader(_response.headers, "expires");
        }

        public void StoreResponse(SocketConnection.HttpSocketResponse _response)
        {
            cache.SaveObjectToCache(Name, _response);
        }

        public SocketConnection.HttpSocketResponse GetResponse()
        {
            var result = cache.ReadObjectFromCache(Name);

            if (result == null)
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// Uppercase hex without padding, e.g. index 255 gives "FF".
        /// </summary>
        public string Name => cacheIdx.ToString("X");

        private static string ParseStringHeader(Dictionary<string, string> headers, string name)
        {
            return headers.TryGetValue(name, out var result) ? result : string.Empty;
        }

        private static DateTime ParseDateTimeHeader(Dictionary<string, string> headers, string name)
        {
            if (!headers.TryGetValue(name, out var dateTimeStr))
            {
                return DateTime.MinValue;
            }

            // Parsing uses the invariant culture and converts zoned values to UTC, so they compare
            // directly with DateTime.UtcNow.
            return DateTime.TryParse(dateTimeStr, CultureInfo.InvariantCulture,
                DateTimeStyles.AdjustToUniversal, out var dateTime)
                ? dateTime : DateTime.MinValue;
        }
    }
}
