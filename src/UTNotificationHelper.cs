/*
 * Connects the UTNotifications manager to the game. Registration IDs from the push provider are
 * sent to the server through SetDevicePush. Clicked notifications whose userData holds an "open"
 * key are routed to a screen. The handlers are attached in Init, so registrations and clicks are
 * only seen after Init has run. Each screen action waits for GameController.startPromise, so a
 * click that launched the app runs once the game has started.
 */
using System;
using System.Collections.Generic;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.profiles;
using prefabs;
using prefabs.battleReports;
using scene;
using scene.ui;
using UnityEngine;
using UTNotifications;

public static class UTNotificationHelper 
{
    public static void Init()
    {
        Manager.Instance.Initialize(false);
        Manager.Instance.OnSendRegistrationId += OnRegistration;
        Manager.Instance.OnNotificationClicked += OnClicked;
    }

    private static void OnRegistration(string providerName, string registrationId)
    {
        new SetDevicePush(providerName, registrationId).Run();
    }

    private static void OnClicked(ReceivedNotification notification)
    {
        // Notifications without an "open" key are ignored.
        if (notification.userData.ContainsKey("open")) {
            HandleOpen(notification.userData);
        }
    }

    private static void HandleOpen(IDictionary<string, string> userData)
    {
        string open = userData["open"];
        // Values of "open" that match no case fall through and do nothing.
        switch (open) {
            case "profile":
                string userIDString;
                // A missing or non-numeric userID logs an error and returns before anything is
                // scheduled. For example, "42" opens profile 42, while "abc" is only logged.
                if (!userData.TryGetValue("userID", out userIDString)) {
                    Debug.LogError("expected userID within notification userData");
                    return;
                }

                int userID;
                if (!Int32.TryParse(userIDString, out userID)) {
                    Debug.LogError("couldn't parse userID = " + userIDString);
                    return;
                }

                GameController.startPromise.Then(() => {
                    UserHelpers.DisplayProfile(userID);
                }).Done();
                break;
			case "battleReports":
				GameController.startPromise.Then(() => {
					Fullscreen.Show<BattleReportsPageController>();
				}).Done();
				break;
			case "groupWar":
				GameController.startPromise.Then(() => {
					// Players without a group get nothing. Otherwise the map is shown first if it
					// is inactive, because OpenGroupWarRegion acts on the map.
					if (!Models.user.hasGroup) {
						return;
					}
					if (!GameController.instance.map.IsActive()) {
						GameController.instance.ToggleMap();
					}
					GameController.instance.map.OpenGroupWarRegion();
				}).Done();
				break;
            case "outpost":
                string wareType;
                // A missing wareType is logged and nothing opens. Otherwise the raw string is
                // handed to SetType.
                if (!userData.TryGetValue("wareType", out wareType)) {
                    Debug.LogError("expected wareType within notification userData");
                    return;
                }

                GameController.startPromise.Then(() => {
                    Fullscreen.Show<OutpostsPageController>(p => p.SetType(wareType));
                }).Done();
                break;
            case "payment":
                GameController.startPromise.Then(() => {
                    UiController.overlay.ShowCoinShop();
                }).Done();
                break;
        }
    }
}
