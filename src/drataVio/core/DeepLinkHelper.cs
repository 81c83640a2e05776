/*
 * Sends links from both Firebase Dynamic Links and the Deeplink plugin to the same ReceiveDeepLink
 * action. Each link waits for App.readyPromise first, so links that arrive during startup are
 * handled once the app is ready. The Firebase handler is attached only after FirebaseHelper.Use()
 * resolves.
 */
using Deeplinks;
using Firebase.DynamicLinks;
using drataVio.core.actions;
using UnityEngine.Events;

namespace drataVio.core
{
    public static class DeepLinkHelper
    {
        public static void Init() {
            FirebaseHelper.Use().Then(() => {
                DynamicLinks.DynamicLinkReceived += OnDynamicLinkReceived;
            }).Done();
            Deeplink.Received += OnDeeplinkOnReceived;
        }
        static void OnDynamicLinkReceived(object sender, ReceivedDynamicLinkEventArgs e) {
            App.readyPromise.Then(() => {
                new ReceiveDeepLink(e.ReceivedDynamicLink.Url.OriginalString).Run();
            }).Done();
        }
        static void OnDeeplinkOnReceived(string deepLink) {
            App.readyPromise.Then(() => {
                new ReceiveDeepLink(deepLink).Run();
            }).Done();
        }
    }
}
