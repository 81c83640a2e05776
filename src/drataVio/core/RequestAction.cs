using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Runtime.Serialization;
using drataVio.models.types;
using drataVio.models.profiles;
using drataVio.core.serverEvent;
using drataVio.core.caching;

namespace drataVio.core
{
	/// <summary>
	/// T bounds the result type carried by Response&lt;T&gt; to OnError and OnSuccess. Through
	/// SocketHttpCacheable every request also supplies GetIdentifier, so it can be passed to a
	/// SocketHttpCacheInterface for storing and lookup.
	/// </summary>
	public interface RequestAction<T> : SocketHttpCacheable where T : AResult
	{
		/// <summary>
		/// Newtonsoft.Json uses a SerializationBinder to resolve type names; each request supplies
		/// its own.
		/// </summary>
		SerializationBinder GetBinder();

		/// <summary>
		/// Unique name of resource/method to call.
		/// </summary>
		/// <returns>The name.</returns>
		String GetName();

		/// <summary>
		/// Get arguments for Action.
		/// </summary>
		/// <returns>An array of action arguments.</returns>
        Dictionary<String, String> GetFields();

		/// <summary>
		/// Get (optional) request headers
		/// </summary>
		Dictionary<String, String> GetHeaders();

		/// <summary>
		/// Adds a constant field to httpRequest.
		/// </summary>
		/// <returns>The field.</returns>
		/// <param name="fieldName">Field name.</param>
		/// <param name="value">Field value.</param>
		void AddField(String fieldName, String value);
		/// <summary>
		/// The Int32 and Boolean overloads exist because GetFields holds only strings, so these
		/// values must end up stored as text.
		/// </summary>
		void AddField(String fieldName, Int32 value);
		void AddField(String fieldName, Boolean value);

		/// <summary>
		/// Adds the custom header field
		/// </summary>
		/// <param name="headerName">Header name.</param>
		/// <param name="value">Value.</param>
		void AddHeader(String headerName, String value);

		/// <summary>
		/// HTTP method to use for this request
		/// Default is POST, GET can be overridden for loading conent
		/// </summary>
		/// <returns>HTTP method.</returns>
		HttpMethod GetHttpMethod();

		/// <summary>
		/// Called when the HTTP transport layer failed.
		/// This is no service/RPC failure but the different
		/// status codes. 
		/// </summary>
		/// <param name="response">Response.</param>
		void OnHttpError(SocketConnection.HttpSocketResponse response);

		/// <summary>
		/// Called when client had some difficulties to
		/// parse the json response.
		/// </summary>
		/// <param name="exception">Exception.</param>
		void OnJsonError(Exception exception);

		/// <summary>
		/// Called when the RPC call resulted in an error
		/// after being successfully transported and parsed.
		/// </summary>
		/// <param name="response">Response.</param>
		void OnError(Response<T> response);

		/// <summary>
		/// Called when the RPC call resulted in success
		/// after being successfully transported and parsed.
		/// </summary>
		/// <param name="response">Response.</param>
		void OnSuccess(Response<T> response);
	}
}
