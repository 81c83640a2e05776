/*
 * Shows slow-connection and no-connection indicators, driven by socket events and a repeated
 * check. Slow request IDs are tracked until they end or time out, and the slow indicator shows
 * only while some are pending and the no-connection indicator is hidden. Ten seconds after Start,
 * an up-timer begins calling CheckConnectionHandler. That handler reconnects a closed socket when
 * the network is reachable, updates the no-connection indicator and raises an error dialog after a
 * run of failed checks.
 */
using drataVio;
using drataVio.core;
using drataVio.models;
using UnityEngine;
using UnityEngine.UI;

namespace drataVio {
    /// <summary>
    /// Must be Active with GameObject
    /// </summary>
    public class NetworkStatus : MonoBehaviour {
        private const float START_UP_WAIT = 10f;
        private const int NO_CONNECTION_DIALOG_SECONDS = 10;

        public GameObject slowConnection;
        public GameObject noConnection;


        private readonly System.Collections.Generic.List<int> _slowRequests = new System.Collections.Generic.List<int>();

        private int _timeoutTicks;
        private int _noConnectionSeconds;

        private void Start() {
            SocketConnection.OnSlowRequest += OnSlowRequest;
            SocketConnection.OnTimeoutRequest += OnTimeoutRequest;
            SocketConnection.OnEndRequest += OnEndRequest;

            App.promiseTimer.WaitFor(START_UP_WAIT)
                .Then(() => {
                    TimerController.RegisterUpTimer(System.DateTime.UtcNow, CheckConnectionHandler);
                })
                .Done();
        }

        private void OnSlowRequest(int requestID) {
            _slowRequests.Add(requestID);
            ManageSlowConnection();
        }

        private void OnTimeoutRequest(int requestID) {
            _slowRequests.Remove(requestID);
            ManageSlowConnection();
            // Keeps the no-connection indicator shown for the next three checks even if the socket
            // looks fine: the values 3, 2 and 1 each show it and count down.
            _timeoutTicks = 3;
        }

        private void OnEndRequest(int requestID) {
            // Removing an ID that is not tracked leaves the list unchanged.
            _slowRequests.Remove(requestID);
            ManageSlowConnection();
        }

        private void ManageSlowConnection() {
            slowConnection.SetActive(noConnection.activeSelf == false && _slowRequests.Count > 0);
        }

        private void CheckConnectionHandler(double elapsedSeconds) {
            var networkIsReachable = Application.internetReachability != NetworkReachability.NotReachable;
            var socketIsOpen = SocketConnection.IsOpen();

            if (networkIsReachable && !socketIsOpen) {
                // important - do not check IsConnecting / IsConnected here, because an open request
                // between ios <-> google network change causes this checks to fail
                SocketConnection.Reconnect();
            }

            // Counts consecutive checks with no network or no open socket; one good check resets
            // it to 0.
            _noConnectionSeconds = networkIsReachable && socketIsOpen ? 0 : _noConnectionSeconds + 1;

            var b = networkIsReachable && socketIsOpen && _timeoutTicks == 0;

            noConnection.SetActive(b == false);
            if (_timeoutTicks > 0) {
                _timeoutTicks--;
            }

            // Testing for equality rather than greater-or-equal shows the dialog once per outage,
            // on the tenth failed check in a row, because the counter keeps growing afterwards.
            if (_noConnectionSeconds == NO_CONNECTION_DIALOG_SECONDS) {
                // wifi is deactivated (not reachable) but http socket keeps open
                // OR no internet connection
                Dialog.Error(Models.i18n.Get("connection.dead"));
            }
        }
    }
}
