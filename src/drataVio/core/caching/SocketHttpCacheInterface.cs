using System;

namespace drataVio.core.caching
{
	/// <summary>
	/// Callers must handle a null result from TryGetCacheEntity; serializedResponse may be omitted
	/// when storing.
	/// </summary>
	public interface SocketHttpCacheInterface
	{
		/// Returns the cached SocketHttpCacheEntity for this SocketHttpCacheable or null if none exists.
		SocketHttpCacheEntity TryGetCacheEntity(SocketHttpCacheable cacheable);

		/// Store for a cacheable the result received via http socket.
		void Store(SocketHttpCacheable cacheable, SocketConnection.HttpSocketResponse response, String serializedResponse = null);
	}
}
