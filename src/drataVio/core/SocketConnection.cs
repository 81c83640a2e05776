/*
 * Carries HTTP-style requests and server-pushed events over one Socket.IO WebSocket connection,
 * held in a static instance that Init creates. On every socket connect, the instance resets
 * chat-room membership and runs InitApp. When InitApp completes, the connection counts as ready
 * and the init promise resolves, but only the first time. SendHttpRequest numbers each request and
 * answers from the cache while the entry is unexpired; otherwise it parks the request in
 * _waitingRequests and emits it. OnHttpResponse matches replies by requestID and substitutes the
 * cached body on a 304. Pushed events are decoded and queued in ServerEventStore, not fired here.
 */
using System;
using System.Collections.Generic;
using BestHTTP.SocketIO;
using BestHTTP.SocketIO.Events;
using BestHTTP.SocketIO.Transports;
using RSG;
using Newtonsoft.Json;
using UnityEngine;
using drataVio.core.caching;
using drataVio.core.serverEvent;
using drataVio.models;
using drataVio.models.types;
using drataVio.core.actions;

namespace drataVio.core
{
	public class SocketConnection
	{
		private readonly SocketManager _manager;
		/// <summary>
		/// Used only to decode incoming payloads. TypeNameHandling.Auto with the Binder lets type
		/// names in the payload pick the concrete classes, such as the IServerEvent types.
		/// </summary>
		private readonly JsonSerializerSettings _jsonSettings;
		private readonly SocketHttpCacheInterface _cache;
		/// <summary>
		/// Keyed by requestID. An entry is removed when the timeout race resolves, that is, on the
		/// reply or on the timeout, whichever comes first.
		/// </summary>
		private readonly Dictionary<int, RequestInfo> _waitingRequests = new Dictionary<int, RequestInfo>();
		/// <summary>
		/// Pre-incremented, so the first request gets ID 1.
		/// </summary>
		private int _lastRequestID;
		/// <summary>
		/// Set when InitApp completes and cleared on disconnect. IsConnected requires it along with
		/// an open socket.
		/// </summary>
		private bool _initAppCompleted;
		/// <summary>
		/// Starts true, so the constructor's OnChatSettingChanged call emits leaveRoom only when
		/// chat is disabled, and does nothing when it is enabled.
		/// </summary>
		private bool _inChat = true;
		/// <summary>
		/// Returned by Init. It is resolved once and then nulled, so later reconnects don't touch
		/// it.
		/// </summary>
		private IPendingPromise _initPromise;

		/// <summary>
		/// Defaults used until OnConstantsChanged copies the server's values.
		/// </summary>
		private int requestSlowSeconds = 5;
		private int requestTimeoutSeconds = 30;

		/// <summary>
		/// Every static method dereferences this, so Init must run before any of them.
		/// </summary>
		private static SocketConnection _instance;

		public static event Action<int> OnSlowRequest;
		public static event Action<int> OnTimeoutRequest;
		public static event Action<int> OnEndRequest;
		public static event Action OnEndServerEvent;


		public static IPromise Init()
		{
			Promise initPromise = new Promise();
			
			// Each call builds a new connection and overwrites the previous instance.
			_instance = new SocketConnection(Request.BASE_URL);
			_instance._initPromise = initPromise;

			return initPromise;
		}

		public SocketConnection(Uri baseUrl)
		{
			Constants.Changed += OnConstantsChanged;

			// The endpoint uses Uri relative resolution, so a base path without a trailing '/'
			// loses its last segment.
			_manager = new SocketManager(new Uri(baseUrl, "socket.io/"), new SocketOptions
			{
				ConnectWith = TransportTypes.WebSocket
			});
			// Handlers get the raw packet and decode it themselves, via RemoveEventName and
			// DecodeSocketResponse.
			_manager.Socket.AutoDecodePayload = false;

			_jsonSettings = new JsonSerializerSettings
			{
				NullValueHandling = NullValueHandling.Ignore,
				MissingMemberHandling = MissingMemberHandling.Ignore,
				TypeNameHandling = TypeNameHandling.Auto,
				Binder = new Binder(AbstractAction.DEFAULT_MAPPINGS),
			};

			_manager.Socket.On(SocketIOEventTypes.Connect, delegate (Socket a, Packet b, object[] c)
			{
				_inChat = false; //force it so OnChatSettingChanged does something
				OnChatSettingChanged(Settings.CHAT_GLOBAL.IsEnabled());
				// Runs on every connect, including reconnects, with the handshake Sid of that
				// connection.
				InitAppWithTokenOnly(_manager.Handshake.Sid);
			});

			//e.g. with timeout while sleeping while connected
			_manager.Socket.On(SocketIOEventTypes.Disconnect, delegate (Socket a, Packet b, object[] c) {
				// IsConnected now reports false until the next connect's InitApp completes.
				_initAppCompleted = false;
			});

			_manager.Socket.On("serverEvents", OnServerEvents);
			_manager.Socket.On("httpResponse", OnHttpResponse);

			_cache = SocketHttpCache.GetCacheService();

			// Subscribes to later changes first, then applies the current setting once.
			Settings.CHAT_GLOBAL.Changed += OnChatSettingChanged;
			OnChatSettingChanged(Settings.CHAT_GLOBAL.IsEnabled());
		}

		/// <summary>
		/// Only requests sent after this call use the new thresholds; already running timers keep
		/// the old ones.
		/// </summary>
		private void OnConstantsChanged()
		{
			requestSlowSeconds = Models.con.requestSlowSeconds;
			requestTimeoutSeconds = Models.con.requestTimeoutSeconds;
		}

		private void InitAppWithAccessToken(String socketID)
		{
			FacebookHelper.GetAccessToken().Then(delegate (string accessToken)
			{
				new InitApp(socketID, accessToken).Run(delegate
				{
					_initAppCompleted = true;
					if (_initPromise != null)
					{
						_initPromise.Resolve();
						_initPromise = null;
					}
				});
			}, delegate (Exception e)
			{
				_initPromise.Reject(new InvalidOperationException("no accessToken available"));
			}).Done();
		}

		/// <summary>
		/// Sends InitApp with an empty token. Its completion marks the connection ready and
		/// resolves the init promise if it is still pending.
		/// </summary>
		private void InitAppWithTokenOnly(String socketID)
		{
			new InitApp(socketID, string.Empty).Run(delegate
			{
				_initAppCompleted = true;
				if (_initPromise != null)
				{
					_initPromise.Resolve();
					_initPromise = null;
				}
			});
		}

		/// <summary>
		/// Emits only on a state change, so repeated calls with the same value send nothing. It
		/// joins or leaves both the global room and the room for the app's language: for a de-DE
		/// culture that is "chat-global" and "chat-de".
		/// </summary>
		private void OnChatSettingChanged(bool isEnabled) {
			if (!_inChat && isEnabled) {
				_inChat = true;
				_manager.Socket.Emit("joinRoom", "chat-global");
				_manager.Socket.Emit("joinRoom", "chat-" + App.Culture.TwoLetterISOLanguageName);
			}
			else if (_inChat && !isEnabled) {
				_inChat = false;
				_manager.Socket.Emit("leaveRoom", "chat-global");
				_manager.Socket.Emit("leaveRoom", "chat-" + App.Culture.TwoLetterISOLanguageName);
			}
		}

		/// <summary>
		/// Unlike IsOpen, this also needs InitApp to have completed on the current connection.
		/// </summary>
		public static bool IsConnected()
		{
			return _instance._manager.Socket.IsOpen && _instance._initAppCompleted;
		}

		public static bool IsOpen()
		{
			return _instance._manager.Socket.IsOpen;
		}

		/// <summary>
		/// Opens the manager only when the socket is closed, so repeated calls don't start a second
		/// open.
		/// </summary>
		public static void Reconnect()
		{
			if (!_instance._manager.Socket.IsOpen)
			{
				_instance._manager.Open();
			}
	    }

		public static void SendHttpRequest<T>(RequestAction<T> action, HttpSocketResponseDelegate httpResponseDelegate) where T : AResult
		{
			_instance.DoSendHttpRequest(action, httpResponseDelegate);
		}

		/// <summary>
		/// The ID is taken before the cache check, so a cache hit also uses up an ID.
		/// </summary>
		private void DoSendHttpRequest<T>(RequestAction<T> action, HttpSocketResponseDelegate httpResponseDelegate) where T : AResult
		{
			int requestID = ++_lastRequestID;

			// For every method but GET, one field per model carries its local version, or -1 when
			// that model isn't loaded. The fields are added before the cache lookup, so
			// TryGetCacheEntity sees them.
			if (action.GetHttpMethod() != HttpMethod.Get)
			{
				action.AddField("i", Models.i18n == null ? -1 : Models.i18n.version);
				action.AddField("c", Models.con == null ? -1 : Models.con.version);
				action.AddField("a", Models.all == null ? -1 : Models.all.version);
				action.AddField("u", Models.user == null ? -1 : Models.user.version);
				action.AddField("t", Models.town == null ? -1 : Models.town.version);
				action.AddField("m", Models.map == null ? -1 : Models.map.version);
				action.AddField("g", Models.group == null ? -1 : Models.group.version);
				action.AddField("w", Models.wares == null ? -1 : Models.wares.version);
				action.AddField("p", Models.payment == null ? -1 : Models.payment.version);
			}

			SocketHttpCacheEntity cacheEntity = _cache.TryGetCacheEntity(action);
			// An unexpired entry is answered synchronously. Nothing is emitted, no request events
			// are raised and no ID is parked.
			if (cacheEntity != null && cacheEntity.expires > DateTime.UtcNow)
			{
				HttpSocketResponse httpSocketResponse = cacheEntity.GetResponse();

				// The setters remove the x-server-in and x-server-out headers, so a cached answer
				// carries no server timing.
				httpSocketResponse.serverIn = null;
				httpSocketResponse.serverOut = null;

				httpResponseDelegate(httpSocketResponse);

				return;
			}

			// Resolved by OnHttpResponse when the reply arrives. Both races below finish on it or
			// on their timer.
			Promise requestEndPromise = new Promise();

			Promise.Race(App.promiseTimer.WaitFor(requestSlowSeconds), requestEndPromise)
			.Then(delegate
			{
				// Race resolves only once, so if the reply arrived first this skips OnSlowRequest.
				if (requestEndPromise.CurState == PromiseState.Resolved) return;

				if (OnSlowRequest != null)
				{
					OnSlowRequest(requestID);
				}
			}).Done();

			// With the defaults, a reply after 8 seconds raises OnSlowRequest at 5 and then
			// OnEndRequest. A reply after 31 seconds raises OnSlowRequest and OnTimeoutRequest,
			// and the late reply finds no waiting entry and is dropped.
			Promise.Race(App.promiseTimer.WaitFor(requestTimeoutSeconds), requestEndPromise)
			.Then(delegate
			{
				_waitingRequests.Remove(requestID);

				if (requestEndPromise.CurState == PromiseState.Resolved)
				{
					if (OnEndRequest != null)
					{
						OnEndRequest(requestID);
					}
				}
				else
				{
					if (OnTimeoutRequest != null)
					{
						OnTimeoutRequest(requestID);
					}
				}
			}).Done();
			
			// With a stored etag, the request carries if-none-match so the server can answer 304
			// and OnHttpResponse reuses the cached body. Registration and emit are otherwise the
			// same as below.
			if (cacheEntity != null && !String.IsNullOrEmpty(cacheEntity.etag))
			{
				action.AddHeader("if-none-match", cacheEntity.etag);
				_waitingRequests.Add(requestID, new RequestInfo(action, httpResponseDelegate, requestEndPromise));
				// Serialized with default JsonConvert settings, not _jsonSettings.
				_manager.Socket.Emit("httpRequest", JsonConvert.SerializeObject(new HttpSocketRequest<T>(requestID, action)));
				return;
			}

			_waitingRequests.Add(requestID, new RequestInfo(action, httpResponseDelegate, requestEndPromise));
			_manager.Socket.Emit("httpRequest", JsonConvert.SerializeObject(new HttpSocketRequest<T>(requestID, action)));
		}

		/// <summary>
		/// Replies whose requestID is not waiting, because the request is unknown or timed out, are
		/// ignored.
		/// </summary>
		private void OnHttpResponse(Socket socket, Packet packet, params object[] args)
		{
			string packetPayload = packet.RemoveEventName(true);
			HttpSocketResponse httpSocketResponse = DecodeSocketResponse<HttpSocketResponse>(packetPayload);
			RequestInfo requestInfo;

			if (_waitingRequests.TryGetValue(httpSocketResponse.requestID, out requestInfo))
			{
				// Resolving here finishes both races for this request.
				requestInfo.endPromise.Resolve();

				// A 304 must come with an empty body and a cached entry whose own status is not
				// 304; otherwise this throws. The cached response is delivered with the fresh
				// server timing headers copied onto it.
				if (httpSocketResponse.statusCode == 304)
				{
					if (httpSocketResponse.response != null && httpSocketResponse.response.Length > 0)
					{
						throw new InvalidOperationException("statusCode = 304, but response non-empty");
					}

					SocketHttpCacheEntity cacheEntity = _cache.TryGetCacheEntity(requestInfo.cacheable);

					if (cacheEntity == null)
					{
						throw new InvalidOperationException("statusCode = 304, but no cacheEntity");
					}

					HttpSocketResponse cachedResponse = cacheEntity.GetResponse();

					if (cachedResponse.statusCode == 304)
					{
						throw new InvalidOperationException("statusCode = 304, and dito for cachedResponse");
					}

					cachedResponse.serverIn = httpSocketResponse.serverIn;
					cachedResponse.serverOut = httpSocketResponse.serverOut;

					requestInfo.responseDelegate(cachedResponse);
				}
				else
				{
					// Each non-304 reply is handed to _cache.Store, along with its raw payload,
					// before the caller gets it.
					_cache.Store(requestInfo.cacheable, httpSocketResponse, packetPayload);

					requestInfo.responseDelegate(httpSocketResponse);
				}
			}
		}

		/// <summary>
		/// Decoded events are queued, not fired. OnEndServerEvent is raised even when decoding
		/// failed and nothing was queued.
		/// </summary>
		private void OnServerEvents(Socket socket, Packet packet, params object[] args)
		{
			IServerEvent[] serverEvents = DecodeSocketResponse<IServerEvent[]>(packet.RemoveEventName(true));

			if (serverEvents != null)
			{
				ServerEventStore.AddEvents(serverEvents);
			}

			if (OnEndServerEvent != null)
			{
				OnEndServerEvent();
			}
		}

		/// <summary>
		/// Any deserialization error is logged and turned into null, so callers must handle a null
		/// result.
		/// </summary>
		private T DecodeSocketResponse<T>(String packetPayload) where T : class
		{
			try {
				return JsonConvert.DeserializeObject<T>(packetPayload, _jsonSettings);
			} catch (Exception e) {
				Debug.LogException(e);
				return null;
			}
		}

		/// <summary>
		/// The JSON shape emitted as "httpRequest". The method is sent as the HttpMethod enum name.
		/// </summary>
		private class HttpSocketRequest<T> where T : AResult
		{
			public int requestID;
			public string method;
			public Dictionary<string, string> headers;
			public Dictionary<string, string> fields;

			public HttpSocketRequest(int _requestID, RequestAction<T> _action)
			{
				this.requestID = _requestID;
				this.method = _action.GetHttpMethod().ToString();
				this.headers = _action.GetHeaders();
				this.fields = _action.GetFields();
			}
		}

		private class RequestInfo
		{
			/// <summary>
			/// Holds the action itself, so the 304 lookup uses the same key as the send.
			/// </summary>
			public SocketHttpCacheable cacheable;
			public HttpSocketResponseDelegate responseDelegate;
			public IPendingPromise endPromise;

			public RequestInfo(SocketHttpCacheable _cacheable, HttpSocketResponseDelegate _responseDelegate, IPendingPromise _endPromise)
			{
				this.cacheable = _cacheable;
				this.responseDelegate = _responseDelegate;
				this.endPromise = _endPromise;
			}
		}

		[Serializable]
		public class HttpSocketResponse
		{
			public int requestID;
			public int statusCode;
			public Dictionary<string, string> headers;
			/// <summary>
			/// Raw body bytes. Callers read it through GetDecompressedResponse.
			/// </summary>
			public byte[] response;

			private static readonly DateTime EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

			/// <summary>
			/// The x-server-in header is read as milliseconds since the Unix epoch, in UTC: "1500"
			/// gives EPOCH plus 1.5 seconds. It returns null when the header is missing or not an
			/// integer.
			/// </summary>
			public DateTime? GetServerIn()
			{
				if (serverIn == null) return null;

				long serverInLong;
				if (!Int64.TryParse(serverIn, out serverInLong)) return null;

				return EPOCH.AddMilliseconds(serverInLong);
			}

			/// <summary>
			/// Same parsing as GetServerIn, applied to the x-server-out header.
			/// </summary>
			public DateTime? GetServerOut()
			{
				if (serverOut == null) return null;

				long serverOutLong;
				if (!Int64.TryParse(serverOut, out serverOutLong)) return null;

				return EPOCH.AddMilliseconds(serverOutLong);
			}

			/// <summary>
			/// Backed by the headers dictionary, so headers must be non-null. Setting null or empty
			/// removes the header.
			/// </summary>
			public string serverIn {
				get {
					string value;
					return headers.TryGetValue("x-server-in", out value) ? value : null;
				}
				set {
					if (String.IsNullOrEmpty(value)) {
						headers.Remove("x-server-in");
					} else {
						headers["x-server-in"] = value;
					}
				}
			}

			/// <summary>
			/// Works like serverIn, on the x-server-out header.
			/// </summary>
			public string serverOut {
				get {
					string value;
					return headers.TryGetValue("x-server-out", out value) ? value : null;
				}
				set {
					if (String.IsNullOrEmpty(value)) {
						headers.Remove("x-server-out");
					} else {
						headers["x-server-out"] = value;
					}
				}
			}

			/// <summary>
			/// Returns an empty string when there is no body.
			/// </summary>
			public string GetDecompressedResponse()
			{
				return response != null ? response.Unzip() : String.Empty;
			}
		}

		public delegate void HttpSocketResponseDelegate(HttpSocketResponse httpSocketResponse);
	}
}
