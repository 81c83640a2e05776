/*
 * Sends request actions over the socket connection and passes each reply to the action's
 * callbacks. Except for initApp, a request made while offline or disconnected triggers a reconnect
 * and is queued. A coroutine polls each frame and replays the queue once network and socket are
 * both up. Replies are checked for HTTP status, used to estimate the server clock offset,
 * deserialized into Response<T> and routed by their status code, and failures are reported through
 * a ReportClientError action.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using drataVio.core;
using drataVio.core.actions;
using Newtonsoft.Json;
using scene;
using UnityEngine;

namespace drataVio {
    public class Request : MonoBehaviour {
        /// <summary>
        /// The BACKEND_URL environment variable overrides the default base address.
        /// </summary>
        public static readonly Uri BASE_URL = new Uri(Environment.GetEnvironmentVariable("BACKEND_URL") ?? "https://backend.example");
        public static readonly Uri PAYMENT_BASE_URL = new Uri("https://pay.example");

        private delegate void WaitForNetworkDelegate();

        private readonly List<WaitForNetworkDelegate> _networkActionQueue = new List<WaitForNetworkDelegate>();

        private IEnumerator WaitForNetworkAndSocket() {
            while (Application.internetReachability == NetworkReachability.NotReachable
                   || SocketConnection.IsConnected() == false) {
                yield return null;
            }

            // Queued callbacks run in the order they were added, and then the list is emptied.
            var queue = _networkActionQueue;
            foreach (var w in queue) {
                w();
            }
            _networkActionQueue.Clear();
        }

        private void AddActionToWaitForNetworkAndSocketQueue(WaitForNetworkDelegate callback) {
            _networkActionQueue.Add(callback);
            // Only the first queued action starts the coroutine; later ones join the batch that it
            // will replay.
            if (_networkActionQueue.Count == 1) {
                StartCoroutine(WaitForNetworkAndSocket());
            }
        }

        public void SendSocketRequest<T>(RequestAction<T> action) where T : AResult {
            // initApp is sent without the connection check.
            if (action.GetName() != "initApp") {
                if (Application.internetReachability == NetworkReachability.NotReachable
                    || SocketConnection.IsConnected() == false
                ) {
                    SocketConnection.Reconnect();
                    // The retry re-enters this method, so it passes the same check again when
                    // replayed.
                    AddActionToWaitForNetworkAndSocketQueue(() => SendSocketRequest(action));
                    return;
                }
            }

            try {
                var clientOut = DateTime.UtcNow;
                SocketConnection.SendHttpRequest(action, delegate (SocketConnection.HttpSocketResponse httpSocketResponse) {
                    // Statuses below 200, or 400 and above, go to OnHttpError without the body
                    // being parsed.
                    if (httpSocketResponse.statusCode < 200 ||
                        httpSocketResponse.statusCode >= 400) {
                        action.OnHttpError(httpSocketResponse);
                        return;
                    }
                    var clientIn = DateTime.UtcNow;
                    var serverIn = httpSocketResponse.GetServerIn();
                    var serverOut = httpSocketResponse.GetServerOut();
                    if (serverIn != null && serverOut != null) {
                        // Round trip minus server processing time gives the network time, and half
                        // of it is taken as the one-way delay. For example, a 300 ms round trip
                        // with 100 ms on the server gives a correction of 100 ms. If clientIn
                        // reads 300 and serverOut reads 10,000 ms, the delta is 10,100 − 300 =
                        // 9,800 ms.
                        var clientServerDif = (clientIn - clientOut - (serverOut.Value - serverIn.Value)).TotalMilliseconds;
                        var serverTimeCorrection = clientServerDif * 0.5;
                        App.serverTimeDelta = serverOut.Value.AddMilliseconds(serverTimeCorrection) - clientIn;
                    }

                    var rawJson = httpSocketResponse.GetDecompressedResponse();
                    Response<T> response;
                    try {
                        // Nulls and unknown members are ignored, and embedded type names are
                        // resolved with the action's binder.
                        response = JsonConvert.DeserializeObject<Response<T>>(rawJson, new JsonSerializerSettings {
                            NullValueHandling = NullValueHandling.Ignore,
                            MissingMemberHandling = MissingMemberHandling.Ignore,
                            TypeNameHandling = TypeNameHandling.Auto,
                            Binder = action.GetBinder()
                        });
                        // A null result is treated like a parse failure.
                        if (response == null) {
                            throw new InvalidOperationException("response is null after deserialize");
                        }
                    } catch (Exception e) {
                        action.OnJsonError(e);
                        ReportClientError("Action.OnJsonError", e, action, rawJson);
                        return;
                    }
                    switch (response.statusCode) {
                        case Response.StatusCode.OK:
                            try {
                                action.OnSuccess(response);
                            } catch (Exception e) {
                                ReportClientError("Action.OnSuccess", e, action, rawJson);
                            }

                            break;
                        case Response.StatusCode.ERROR:
                        case Response.StatusCode.ERROR_FEEDBACK:
                            action.OnError(response);
                            break;
                        case Response.StatusCode.ERROR_BLOCKED:
                            App.instance.ShowBlockedScreen();
                            break;
                        case Response.StatusCode.ERROR_UPDATE:
                            App.instance.ShowUpdateScreen();
                            break;
                        default:
                            // An unknown status code throws here, and no action callback is
                            // called.
                            throw new InvalidOperationException("status code not supported = " + response.statusCode);
                    }
                });
            } catch (Exception e) {
                ReportClientError("SendRequest", e, action);
            }
        }

        /// <summary>
        /// Builds a key=value list of the action's fields and sends it together with the error
        /// text, the stack trace and any raw reply.
        /// </summary>
        private void ReportClientError<T>(string error, Exception e, RequestAction<T> action, string rawJson = "") where T : AResult {
            var messages = new Dictionary<string, string>();

            var parameters = new System.Text.StringBuilder();
            foreach (var parameter in action.GetFields()) {
                // A failing reportClientError action is not reported again, which keeps one error
                // report from triggering further reports.
                if (parameter.Key == "action" && parameter.Value == "reportClientError") {
                    return;
                }
                parameters.Append(parameter.Key).Append("=").Append(parameter.Value).Append(" ");
            }

            messages.Add("error", error);
            messages.Add("message", e.Message);
            messages.Add("trace", e.StackTrace);
            messages.Add("parameter", parameters.ToString());
            // Raw data is added only when a reply body was read.
            if (string.IsNullOrEmpty(rawJson) == false) {
                messages.Add("raw data", rawJson);
            }

            var actionTmp = new ReportClientError(messages);
            actionTmp.Run();
        }
    }
}
