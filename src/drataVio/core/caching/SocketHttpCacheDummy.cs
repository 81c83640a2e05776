/*
 * Cache that does nothing: lookups always miss and Store discards the response. GetCacheService
 * returns it when the disk cache cannot be created.
 */
namespace drataVio.core.caching
{
    public sealed class SocketHttpCacheDummy : SocketHttpCacheInterface
    {
        public SocketHttpCacheDummy()
        {
        }

        public SocketHttpCacheEntity TryGetCacheEntity(SocketHttpCacheable cacheable)
        {
            return null;
        }

        public void Store(SocketHttpCacheable cacheable, SocketConnection.HttpSocketResponse response,
            string serializedResponse = null)
        {
        }
    }
}
