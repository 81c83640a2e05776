/*
 * Both public overloads wrap their button in an ActionButton and share one private path. That path
 * offers to finish a running upgrade, stops if the town refuses the upgrade, starts a coinless
 * upgrade at once, or else asks the user to confirm a coin price and then runs BuyAndStartBuilding
 * with it.
 */
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using scene.audio;
using UnityEngine.UI;

namespace prefabs {
public static class BuildingHelper {

    public static void HandleUpgrade(Button button, Town.Building building) {
        HandleUpgrade(new ActionButton(button), building);
    }

    public static void HandleUpgrade(UpgradeButton2 button, Town.Building building) {
        HandleUpgrade(new ActionButton(button), building);
    }

    // finishes a running upgrade for coins, else starts the next one, buying what is missing with coins
    static void HandleUpgrade(ActionButton button, Town.Building building) {
        Sound.BUTTON.Play();

        var next = building.GetNext();
        if (next != null) {
            Dialog.ConfirmBuy<DefaultResult>(next.GetCompletionCoins(), new FinishNext(button, next.nextID));
            return;
        }

        // Any failure reason ends the click here, without a dialog.
        if (Models.town.MayUpgrade(building) != Town.FailureReason.None) {
            return;
        }

        if (Models.town.IsCoinlessUpgrade(building)) {
            new BuyAndStartBuilding(button, building, 0).Run();
            return;
        }

        // The price is the coins for missing resources plus the coins for the job; for example, 40
        // and 15 ask for 55.
        var resourceCoins = BuyAndStart.GetCoinsForCost(building.upgradeCosts);
        var jobCoins = Models.town.GetJobCoins();
        var coins = resourceCoins + jobCoins;

        var message = string.Empty;
        if (resourceCoins > 0) {
            // Only the money shortfall is named, floored at 0; for example, costs of 500 with 300
            // on hand give 200.
            var missing = System.Math.Max(0, building.upgradeCosts.money - Models.town.wares.money);
            message += Models.i18n.Get("buyAndStart.building.resources", "num", missing.ToString("N0")) + "\n";
        }
        if (jobCoins > 0) {
            message += Models.i18n.Get("buyAndStart.building.job", "price", jobCoins.ToString("N0")) + "\n";
        }
        message += Models.i18n.Get("buy.confirm.text", "price", coins.ToString("N0"));

        Dialog.ConfirmBuy<DefaultResult>(coins, new BuyAndStartBuilding(button, building, coins),
            Models.i18n.Get("buyAndStart.building.title"), message);
    }
}
}
