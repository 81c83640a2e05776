/*
 * Base class for one request to the server whose parsed result is a T. The constructor records the
 * action name, HTTP method and type binder, and adds the "action" field. Subclass constructors
 * then add their own fields. Run passes the action to App.instance.request.SendSocketRequest,
 * which later calls one of OnSuccess, OnError, OnHttpError or OnJsonError. On success or a server
 * error, the models carried by the response go into the ChangeEventSource stores and its events go
 * into ServerEventStore. After that come dialogs, subclass hooks, caller delegates and finally
 * SendEndEvent. GetIdentifier builds a cached query-style key from the fields for requests other
 * than POST.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using drataVio.core.caching;
using drataVio.core.serverEvent;
using drataVio.models;
using Debug = UnityEngine.Debug;

namespace drataVio.core.actions
{
    public abstract class AbstractAction<T> : AbstractAction, RequestAction<T>, SocketHttpCacheable
        where T : AResult
    {
        public delegate void OnErrorDelegate(T result);

        public delegate void OnSuccessDelegate(T result);

        private readonly string _name;
        private readonly SerializationBinder _binder;
        /// <summary>
        /// AddField uses Dictionary.Add, so adding a field name twice throws ArgumentException.
        /// This includes "action", which the constructor always adds first.
        /// </summary>
        private readonly Dictionary<string, string> _fields = new Dictionary<string, string>();
        private readonly Dictionary<string, string> _headers = new Dictionary<string, string>();

        private OnSuccessDelegate _successDelegate;
        private OnErrorDelegate _errorDelegate;
        private HttpMethod _httpMethod;
        /// <summary>
        /// Filled on the first non-empty GetIdentifier call and never recomputed, so fields added
        /// afterwards are not reflected in it.
        /// </summary>
        private string identifier;

        #region Constructors

        protected AbstractAction(string name, HttpMethod httpMethod,
            Dictionary<string, Type> additionalMappings = null)
        {
            // Null or empty names are rejected before any state is set.
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("name = " + name);

            _httpMethod = httpMethod;

            SerializationBinder binder;

            // Without extra mappings, the shared DEFAULT_BINDER is reused.
            if (additionalMappings == null) binder = DEFAULT_BINDER;
            else
            {
                // The defaults are written into the caller's dictionary itself, overwriting keys
                // they share. For example, an extra {"user": X} ends up mapping "user" to
                // UserProfile. A new Binder is then built per action.
                foreach (var m in DEFAULT_MAPPINGS)
                    additionalMappings[m.Key] = m.Value;
                binder = new Binder(additionalMappings);
            }

            _name = name;
            _binder = binder;

            // default fields
            AddField("action", _name);
        }

        /// <summary>
        /// Uses POST and the default binder.
        /// </summary>
        protected AbstractAction(string name)
            : this(name, HttpMethod.Post)
        {
        }

        #endregion

        #region RequestAction<T> interface implementation

        public SerializationBinder GetBinder()
        {
            return _binder;
        }

        public string GetName()
        {
            return _name;
        }

        public Dictionary<string, string> GetFields()
        {
            return _fields;
        }

        public Dictionary<string, string> GetHeaders()
        {
            return _headers;
        }

        /// <summary>
        /// For fields {action=getX, id=5} under GET, the result is "action=getX&amp;id=5". Values
        /// are appended as they are, and the trailing '&amp;' is cut off by ToString(0, Length -
        /// 1).
        /// </summary>
        public string GetIdentifier()
        {
            if (identifier == null)
            {
                // POST requests, or actions with no fields, return an empty string without
                // caching, so the check runs again on each call.
                if (_httpMethod == HttpMethod.Post || _fields.Count == 0) return string.Empty;

                var sb = new StringBuilder(64);

                foreach (var f in _fields)
                    sb.Append(f.Key).Append("=").Append(f.Value).Append("&");

                identifier = sb.ToString(0, sb.Length - 1);
            }

            return identifier;
        }

        public HttpMethod GetHttpMethod()
        {
            return _httpMethod;
        }

        /// <summary>
        /// Does nothing by default: no dialog, no delegate and no end event.
        /// </summary>
        public virtual void OnHttpError(SocketConnection.HttpSocketResponse response)
        {
        }

        /// <summary>
        /// Shows a fixed dialog; the exception itself is not used.
        /// </summary>
        public virtual void OnJsonError(Exception exception)
        {
            Dialog.Error("Protocol error");
        }

        /// <summary>
        /// Models and events from the response are applied before anything else. Only
        /// ERROR_FEEDBACK shows the server's own message; every other status shows the localized
        /// general error. The error delegate and the end event follow.
        /// </summary>
        public virtual void OnError(Response<T> response)
        {
            OnResponse(response);
            if (response.statusCode == Response.StatusCode.ERROR_FEEDBACK)
                Dialog.Error(response.msg);
            else
                Dialog.Error(Models.i18n.Get("errServerGeneral"));

            if (_errorDelegate != null) _errorDelegate(response.result);
            SendEndEvent();
        }

        /// <summary>
        /// The protected OnSuccess(T) hook runs before the caller's delegate, so subclass analytics
        /// fire first. Both run after the response's models are stored, so they see updated Models
        /// data.
        /// </summary>
        public virtual void OnSuccess(Response<T> response)
        {
            OnResponse(response);
            OnSuccess(response.result);
            if (_successDelegate != null) _successDelegate(response.result);
            SendEndEvent();
        }

        #endregion

        /// <summary>
        /// GET responses are expected to carry no models. If they do, the assert fails and nothing
        /// is applied.
        /// </summary>
        private void UpdateModels(Response.Models models)
        {
            if (_httpMethod == HttpMethod.Get)
            {
                Debug.Assert(models == null);
                return;
            }

            // Every store is updated before any is fired, so when a listener runs, all models from
            // this response are already in place. The flags returned by FireIfUpdated are OR-ed
            // into one set for Models.MaybeFire.
            ChangeEventSource<Localization>.MaybeUpdate(models.i18n);
            ChangeEventSource<Constants>.MaybeUpdate(models.con);
            ChangeEventSource<All>.MaybeUpdate(models.all);
            ChangeEventSource<User>.MaybeUpdate(models.user);

            ChangeEventSource<Town>.MaybeUpdate(models.town);
            ChangeEventSource<Map>.MaybeUpdate(models.map);
            ChangeEventSource<Group>.MaybeUpdate(models.group);
            ChangeEventSource<Wares>.MaybeUpdate(models.wares);
            ChangeEventSource<Payment>.MaybeUpdate(models.payment);

            var types = ChangeEventSource<Localization>.FireIfUpdated();
            types |= ChangeEventSource<Constants>.FireIfUpdated();
            types |= ChangeEventSource<All>.FireIfUpdated();
            types |= ChangeEventSource<User>.FireIfUpdated();
            types |= ChangeEventSource<Town>.FireIfUpdated();
            types |= ChangeEventSource<Map>.FireIfUpdated();
            types |= ChangeEventSource<Group>.FireIfUpdated();
            types |= ChangeEventSource<Wares>.FireIfUpdated();
            types |= ChangeEventSource<Payment>.FireIfUpdated();

            Models.MaybeFire(types);
        }

        /// <summary>
        /// Models are applied before events are queued, and each part is skipped when absent.
        /// </summary>
        private void OnResponse(Response<T> response)
        {
            if (response.models != null)
                UpdateModels(response.models);

            if (response.events != null)
                ServerEventStore.AddEvents(response.events);
        }

        protected virtual void OnSuccess(T result)
        {
            // nothing to do
        }

        public void AddField(string fieldName, string value)
        {
            _fields.Add(fieldName, value);
        }

        /// <summary>
        /// Integers are sent as their ToString() text.
        /// </summary>
        public void AddField(string fieldName, int value)
        {
            _fields.Add(fieldName, value.ToString());
        }

        public void AddField(string fieldName, bool value)
        {
            // Booleans are sent as "1" or "0".
            _fields.Add(fieldName, value ? "1" : "0");
        }

        public void AddHeader(string headerName, string value)
        {
            _headers.Add(headerName, value);
        }

        /// <summary>
        /// Each delegate can be set once; a second call throws. For that reason
        /// Run(successDelegate) also throws on an action that already has a success delegate.
        /// Returns this so the setters can be chained.
        /// </summary>
        public AbstractAction<T> SetOnSuccess(OnSuccessDelegate successDelegate)
        {
            if (_successDelegate != null) throw new InvalidOperationException("successDelegate already set");
            _successDelegate = successDelegate;

            return this;
        }

        public AbstractAction<T> SetOnError(OnErrorDelegate errorDelegate)
        {
            if (_errorDelegate != null) throw new InvalidOperationException("errorDelegate already set");
            _errorDelegate = errorDelegate;

            return this;
        }

        /// <summary>
        /// Virtual so that user actions can disable their button before sending.
        /// </summary>
        public virtual void Run()
        {
            App.instance.request.SendSocketRequest(this);
        }

        public void Run(OnSuccessDelegate successDelegate)
        {
            SetOnSuccess(successDelegate).Run();
        }

        public void Run(OnSuccessDelegate successDelegate, OnErrorDelegate errorDelegate)
        {
            SetOnSuccess(successDelegate).SetOnError(errorDelegate).Run();
        }
    }
}
