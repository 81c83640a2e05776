using System;

namespace drataVio.core.caching
{
	/// <summary>
	/// RequestAction extends this, so every request action must supply an identifier.
	/// </summary>
	public interface SocketHttpCacheable
	{
		/// Returns an uniqe identifier for this request
		String GetIdentifier();
	}
}
