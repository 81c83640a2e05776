/*
 * Handles the app-store install referrer by platform. The real work happens on Android. The older
 * Android path reads the referrer through SealGooglePlayReferrer. The experimental path polls an
 * InstallReferrer.Referrer client on the app's promise timer. Both paths wait for App.readyPromise
 * before running ReceiveStoreReferrer, so a referrer that arrives early is held until the app is
 * ready.
 */
using drataVio.core.actions;
using RSG;
using UnityEngine;
using Plugins.Android;

public static class StoreReferrerHelper
{
	public static void HandleReferrer()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			HandleIOSReferrer();
		} else if (Application.platform == RuntimePlatform.Android) {
            HandleAndroidReferrer();
		} else if (Application.platform == RuntimePlatform.WebGLPlayer) {
            HandleWebGLReferrer();
		}
	}

	public static void HandleExperimentalReferrer(bool firstInstall)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			HandleIOSReferrer();
		} else if (Application.platform == RuntimePlatform.Android) {
			HandleExperimentalAndroidReferrer(firstInstall);
		} else if (Application.platform == RuntimePlatform.WebGLPlayer) {
			HandleWebGLReferrer();
		}
	}

	public static void CheckForFirstInstallAndHandleReferrer()
	{
		// The experimental path runs only when IsFirstInstall resolves true, so this route always
		// passes true. A false result does nothing.
		InstallReferrer.IsFirstInstall(drataVio.App.promiseTimer).Then(firstInstall => {
			if (firstInstall) {
				HandleExperimentalReferrer(true);
			}
		}).Done();
	}

	private static void HandleIOSReferrer()
	{
	}

	private static void HandleWebGLReferrer()
	{
	}

	private static void HandleAndroidReferrer()
	{
		SealGooglePlayReferrer.GetReferrer(drataVio.App.promiseTimer).Then(referrerString => {
			// Null or empty referrer strings are dropped after the app becomes ready, so no action
			// is run for them.
			drataVio.App.readyPromise.Then(() => {
				if (!string.IsNullOrEmpty(referrerString)) {
					new ReceiveStoreReferrer(referrerString, false, false).Run();
				}
			}).Done();
		});
	}

	private static void HandleExperimentalAndroidReferrer(bool firstInstall)
	{
		InstallReferrer.Referrer referrer = new InstallReferrer.Referrer();

		// WaitUntil re-checks the predicate on the promise timer until the client leaves Starting.
		// Any final status other than ServiceConnected ends the flow without logging.
		drataVio.App.promiseTimer.WaitUntil(a => referrer.GetStatus() != InstallReferrer.Status.Starting).Then(() => {
			if (referrer.GetStatus() != InstallReferrer.Status.ServiceConnected) {
				return;
			}
			string referrerString = referrer.GetInstallReferrer();
			// Errors come back in the same string with an "Error" prefix. They are logged as
			// warnings and not sent on.
			if (referrerString.StartsWith("Error")) {
				Debug.LogWarning(referrerString);
			} else if (!string.IsNullOrEmpty(referrerString)) {
				drataVio.App.readyPromise.Then(() => {
					// The last argument is true here and false in HandleAndroidReferrer, which
					// tells ReceiveStoreReferrer which path produced the referrer.
					new ReceiveStoreReferrer(referrerString, firstInstall, true).Run();
				});
			}
		}).Done();
	}
}
