/*
 * Shows the town's money economy: how much is produced, how much is stored, and the energy level
 * that scales production. Refresh runs whenever the town or wares models change. It walks every
 * building, keeps only those that produce money, and fills one MoneyInfoItem row per building from
 * a pool. While doing so it sums production, stored wares and storage capacity. It then redraws
 * the four summary areas and caches the stored total, which OnFetchAllClick uses to decide whether
 * collecting all wares is worth sending.
 */
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using static drataVio.models.Town;
using prefabs;
using UnityEngine;
using UnityEngine.UI;

public class MoneyPage : Page {
	[Header("Production overview")]
	public Image productionDisplay;

	public Image productionDisplayBg;
	public Text productionText;
	public Text productionPercent;


	[Header("Storage overview")]
	public Image storageDisplay;

	public Text storageText;
	public Text storagePercent;


	[Header("Energy overview")]
	public Image energyDisplay;

	public Image energyDisplayBg;
	public Text energyText;
	public Text energyPercent;


	[Header("Details")]
	public Transform moneyInfoContainer;

	public MoneyInfoItem moneyInfoPrefab;


	[Header("Summary")]
	public Slider totalStorageDisplay;

	public Text totalProduction;
	public Text totalStorage;


	[Header("Background sprites")]
	public Sprite redIconBg;

	public Sprite greenIconBg;


	/// <summary>
	/// Pool of detail rows, created in Awake from moneyInfoPrefab and refilled on every Refresh.
	/// </summary>
	private GOPool<MoneyInfoItem> _moneyInfoItems;


	/// <summary>
	/// Stored money across all money-producing buildings as of the last Refresh; only
	/// OnFetchAllClick reads it.
	/// </summary>
	private int _waresTotal;

	#region Page abstract members

	public override string GetTitle() {
		return Models.i18n.Get("moneyOverview");
	}
	#endregion


	#region UnityControls

	private void Awake() {
		_moneyInfoItems = GOPool.Create(moneyInfoPrefab);
	}

	private void OnEnable() {
		// Subscribing in OnEnable and removing in OnDisable means the page only redraws while it
		// is visible.
		Models.AddListener(Models.Types.town | Models.Types.wares, Refresh);
	}

	private void OnDisable() {
		Models.RemoveListener(Refresh);
	}

	#endregion


	private void Refresh() {
		float energyLevel = Models.town.GetEnergyLevel();
		float productionTotal = 0;
		int waresTotal = 0;
		int maxWaresTotal = 0;

		// Mark before the loop and Trim after it bracket the AddTo calls, which hand out one row
		// per matching building.
		_moneyInfoItems.Mark();

		foreach (var building in Models.town.buildings.Values) {
			var con = building.GetCon();
			// Buildings of any other class, or production buildings for another resource, get no
			// row and add nothing to the totals.
			if (con.clazz != "production" || con.resource != "money") {
				continue;
			}

			_moneyInfoItems.AddTo(moneyInfoContainer).Init(building, energyLevel);

			productionTotal += building.primaryEffect;
			waresTotal += building.wares;
			maxWaresTotal += building.maxWares;
		}

		_moneyInfoItems.Trim();

		// Energy scales the raw sum, e.g. a primaryEffect total of 1000 at energy 0.8 gives 800.
		float realProduction = productionTotal * energyLevel;
		SetProduction(realProduction, energyLevel);
		SetStorage();
		SetEnergy();
		SetTotals(realProduction, waresTotal, maxWaresTotal);

		_waresTotal = waresTotal;
	}

	#region Set

	private void SetProduction(float productionTotal, float energyLevel) {
		// A level of 0.9 or more uses the green background; anything lower uses red. At 0.8 the
		// icon is red, filled 80%, and reads "80 %".
		productionDisplay.sprite = productionDisplayBg.sprite = (energyLevel >= 0.9f) ? greenIconBg : redIconBg;
		productionDisplay.fillAmount = energyLevel;

		productionText.text = Models.i18n.Get("outpost.resourceData.text", "prod", productionTotal.ToString("N0"));
		productionPercent.text = energyLevel.ToString("P0");
	}

	private void SetEnergy() {
		// The uncapped level can exceed 1. For example, 1.25 shows "125 %" while the fill stays
		// full, because Unity clamps fillAmount to 0..1.
		float level = Models.town.GetUncappedEnergy();

		energyDisplay.sprite = energyDisplayBg.sprite = (level >= 0.9f) ? greenIconBg : redIconBg;
		energyDisplay.fillAmount = level;

		energyPercent.text = level.ToString("P0");
		energyText.text = Models.town.GetEnergyGain().ToString("N0") + " / " + Models.town.GetEnergyLoss().ToString("N0");
	}

	private void SetStorage() {
		// Reads the town-wide money store, not the per-building sums gathered in Refresh.
		float wares = Models.town.wares.money;
		int maxWares = Models.town.maxWares.money;

		float percentage = wares / maxWares;

		storageDisplay.fillAmount = percentage;
		storageText.text = wares.ToString("N0") + " / " + maxWares.ToString("N0");
		storagePercent.text = percentage.ToString("P0");
	}

	private void SetTotals(float productionTotal, int waresTotal, int maxWaresTotal) {
		totalProduction.text = Models.i18n.Get("outpost.resourceData.text", "prod", productionTotal.ToString("N0"));
		totalStorage.text = waresTotal.ToString("N0") + " / " + maxWaresTotal.ToString("N0");

		// maxValue is set before value so the new value is not clamped against the previous
		// maximum.
		totalStorageDisplay.maxValue = maxWaresTotal;
		totalStorageDisplay.value = waresTotal;
	}
	#endregion


	public void OnFetchAllClick() {
		// Skips the transfer when buildings hold at most 1% of the town's money production. With
		// maxProduction 5000 the threshold is 50, so 50 stored does nothing and 51 proceeds.
		if (_waresTotal <= 0.01 * Models.town.maxProduction["money"]) {
			return;
		}

		// A full town store could take nothing in, so no transfer is sent.
		if (Models.town.wares.money >= Models.town.maxWares.money) {
			return;
		}

		new TransferAllWares().Run();
	}
}
