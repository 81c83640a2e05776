/*
 * Shows one town building's upgrade state and what its next level brings. SetType picks the
 * building and its constants, and Refresh rebuilds the whole view whenever the town or wares
 * models change while the page is enabled. Each Refresh first hides every section. It then fills
 * the effect section by building class and shows exactly one of these: lock hint, requirements
 * with costs, max-level hint, construction countdown, or upgrade button with costs. During
 * construction a TimerController timer drives OnSecondTick, and that timer is cleared on every
 * Refresh and on disable. When opened over the map, the page switches the scene to the town and
 * switches back on disable.
 */
using System;
using System.Linq;
using drataVio;
using drataVio.core;
using core.unityAds;
using drataVio.map;
using drataVio.models;
using static drataVio.models.Town;
using drataVio.scene;
using drataVio.town;
using prefabs.group;
using prefabs.shop;
using town.building;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using scene.ui;
using scene.audio;
using prefabs;
using drataVio.core.actions;

namespace prefabs {
public class BuildingUpgradePage : Page {

    public UpgradeButton2 btnUpgrade;
    public Button enterBuildingButton;
    public Camera renderCam;
    public Camera renderDepthCam;

    [Header("Upgrade")]
    public Text countdown;
    public Image upgradeImage;
    public Text upgradeText;

    [Header("Video Ads")]
    public GameObject adsContainer;
    public Button adsCompleteButton;
    public Button adsFreeCompleteButton;
    public Text adsFreeCompleteText;

    [Header("Locks and Hints")]
    public GameObject unlockHint;
    public GameObject maxLevelHint;
    public GameObject requirementContainer;
    public Text requirementText;


    [Header("Costs")]
    public GameObject costsContainer;
    public UpgradeResource money;
    public UpgradeResource time;

    [Header("Effects: default")]
    public GameObject defaultEffect;
    public Image defaultEffectIcon;
    public Text defaultEffectText;
    public Text defaultEffectNextText;

    [Header("Effects: storage")]
    public GameObject storageEffect;
    public Image storageEffectIcon;
    public Text storageEffectText;
    public Text storageEffectNextText;
    public Slider storageEffectBar;

    [Header("Effects: units und clan")]
    public GameObject unitsOverview;

    public Text groupInfo;

    // model
    Building _model;
    /// <summary>
    /// Constants for this building's type, set only in SetType; Refresh swaps _model but keeps
    /// this, since the type stays the same.
    /// </summary>
    Constants.Building _con;

    // helper
    NextEntry _nextBuilding;
    /// <summary>
    /// Holds at most one registered countdown; ClearTimer deregisters it before any new one is
    /// made.
    /// </summary>
    TimerController.Timer _timer;

    /// <summary>
    /// Town scene controller whose GameObject name matches the building type. It is found lazily in
    /// UpdateRenderImage and reset to null on each enable.
    /// </summary>
    BuildingController _buildingController;

    /// <summary>
    /// Captured in OnEnable so that OnDisable restores the map only if this page was the one that
    /// hid it.
    /// </summary>
    bool _weAreOnTheMap;

    /// <summary>
    /// The type is used as the key into Models.town.buildings, so it must name an existing
    /// building. The enter button appears only for the same types that OnEnterButtonClick handles.
    /// </summary>
    public void SetType(string type) {

        _model = Models.town.buildings[type];
        _con = _model.GetCon();

        switch (_model.type) {
            case "amber":
            case "iron":
            case "cloth":
            case "silver":
            case "barracks":
            case "defense":
            case "clanTent":
            case "main":
            case "trainingGrounds":
            case "moneyDepot":
            case "hideout":
                enterBuildingButton.SetActive(true);
                break;
            default:
                enterBuildingButton.SetActive(false);
                break;
        }
    }

    void Awake() {
        // Formatted once, because the video reward time is a game constant rather than
        // per-building data.
        adsFreeCompleteText.text = "- " + Utilities.FormatTime(Models.con.game.videoRewardConstructionTime);
        // The lambda reads _model when clicked, so it follows whatever SetType chose last.
        adsCompleteButton.onClick.AddListener(() => BuildingHelper.HandleUpgrade(adsCompleteButton, _model));
    }

    void OnEnable() {
        _buildingController = null;
        // Refresh is registered as the delegate here and removed by the same delegate in
        // OnDisable.
        Models.AddListener(Models.Types.town | Models.Types.wares | Models.Types.all, Refresh );

        // get instance
        var mapController = scene.Controllers.map;
        var townController = scene.Controllers.town;

        // are we on the map
        _weAreOnTheMap = mapController.IsActive() && !townController.IsActive();
        // nope, return
        if (!_weAreOnTheMap) {
            return;
        }
        // show town instead of map
        mapController.SetActive(false);
        townController.SetActive(true);
    }

    void OnDisable() {


        // re-register
        if (_buildingController) {
            _buildingController.Register();
        }

        // remove listener
        Models.RemoveListener(Refresh);

        // clear timer
        ClearTimer();

        // we shouldnt be on the map
        if (!_weAreOnTheMap) {
            return;
        }

        // hide town
        scene.Controllers.map.SetActive(true);
        scene.Controllers.town.SetActive(false);
    }

    /// <summary>
    /// The cases here must match the list in SetType; any other type can have no visible button and
    /// only logs an error.
    /// </summary>
    public void OnEnterButtonClick() {
        switch (_model.type) {
            case "amber":
            case "iron":
            case "cloth":
            case "silver":
                Fullscreen.Show<OutpostsPageController>(e => e.SetType(_model.type));
                break;
            case "barracks":
                Window.Show<RecruitUnitsPage>();
                break;
            case "defense":
                UiController.headUpDisplay.ShowDefense();
                break;
            case "clanTent":
                Fullscreen.Show<GroupPageController>();
                break;
            case "main":
                Fullscreen.Show<Shop>(e => e.ShowPage("decorations"));
                break;
            case "trainingGrounds":
                Fullscreen.Show<Training>();
                break;
            case "moneyDepot":
            case "hideout":
                Window.Show<MoneyPage>();
                break;
            default:
                Debug.LogError("model = " + _model.type);
                break;
        }
    }

    public void OnUpgradeButtonClick() {
        BuildingHelper.HandleUpgrade(btnUpgrade, _model);
    }

    /// <summary>
    /// For example, level 3 of max 10 gives the name followed by two spaces, the localized level
    /// word, "3 / 10", with the trailing part sized 36. N0 adds group separators to large numbers.
    /// </summary>
    public override string GetTitle() {
        const string spacing = "  ";
        string levelInfo = spacing + Models.i18n.Get("level") + " " + _model.level.ToString("N0");
        string maxInfo = _con.maxLevel.ToString("N0");

        return _model.GetName() + (levelInfo + " / " + maxInfo).Size(36);
    }

    void ClearTimer() {
        if (_timer != null) {
            TimerController.DeregisterTimer(_timer);
            _timer = null;
        }
    }

    /// <summary>
    /// Points the render cameras at the building as it will look at its next level.
    /// </summary>
    void UpdateRenderImage() {

        // If the next level falls in the same visual stage as the current one, the preview already
        // shows the right model, so nothing is redone.
        if (_buildingController && _buildingController.GetStage(_model.level) == _buildingController.GetStage(_model.level + 1))
            return;

        if (!_buildingController) {
            _buildingController = scene.Controllers.town.buildingControllers.FirstOrDefault(x => x.name == _model.type);
            if (!_buildingController) {
                Debug.LogError("no building found for " + _model.type);
                return;
            }
        }
        _buildingController.Unhover();
        // Capped at max level: a level 10 building with max 10 is shown as level 10, not 11.
        _buildingController.SetSimple(Math.Min(_model.level + 1, _model.GetCon().maxLevel));
        _buildingController.GetCurrentRenderCamDefinition().ApplyTo(renderCam, renderDepthCam);
    }

    /// <summary>
    /// Rebuilds the whole page from fresh model data; it is called by the model listener and after
    /// a construction video reward.
    /// </summary>
    void Refresh() {

        // clear timer
        ClearTimer();

        // new model
        _model = Models.town.buildings[_model.type];
        UpdateRenderImage();

        // update i18n
        Window.Refresh();

        // set additional info
        SetAdditionalInfo();

        // no lock hint and no requirements
        unlockHint.SetActive(false);
        requirementContainer.SetActive(false);

        // no upgrades and costs..
        btnUpgrade.SetActive(false);
        costsContainer.SetActive(false);

        // no countdown
        countdown.SetActive(false);
        upgradeImage.SetActive(false);
        upgradeText.SetActive(false);

        // no max level hint
        maxLevelHint.SetActive(false);

        // for video ads
        adsContainer.SetActive(false);

        // Every section was hidden above, so each case only switches on what it needs.
        switch (Models.town.MayUpgrade(_model)) {
            case FailureReason.Outpost:
                unlockHint.SetActive(true);
                break;
            // Costs are shown, but the upgrade button stays hidden.
            case FailureReason.Requirements:
                // only show costs
                ShowCosts();
                // show requirements text
                requirementText.text = Models.town.GetRequirementText(_model);
                requirementContainer.SetActive(true);
                break;
            case FailureReason.MaxLevel:
                maxLevelHint.SetActive(true);
                break;
            case FailureReason.Upgrading:
                _nextBuilding = _model.GetNext();

                // show count down
                countdown.SetActive(true);
                upgradeImage.SetActive(true);
                upgradeText.SetActive(true);

                // Measured against server time; OnSecondTick is called once right away so the
                // texts are correct before the first timer tick.
                double remaining = (_nextBuilding.dtEnd - App.ServerNow).TotalSeconds;
                OnSecondTick(remaining);
                _timer = TimerController.RegisterTimer(_nextBuilding.dtEnd, OnSecondTick);

                // Refresh runs many times while the page is open; without clearing, each run would
                // add another handler to the same button.
                adsFreeCompleteButton.onClick.RemoveAllListeners();
                adsFreeCompleteButton.onClick.AddListener(() => VideoReward.PlayForConstruction(adsFreeCompleteButton, _nextBuilding.nextID, Refresh));
                if (VideoReward.IsAvailableInTime(VideoReward.Type.Construction, remaining)) {
                    adsContainer.SetActive(true);
                }

                // set upgrade button
                btnUpgrade.SetStyle(UpgradeButton2.Style.COINS);
                btnUpgrade.SetLabel(Models.i18n.Get("building.complete"));
                // The coin-complete button and the ad container are shown as alternatives;
                // OnSecondTick keeps them that way on every tick.
                btnUpgrade.SetActive(!adsContainer.activeSelf);

                break;
            case FailureReason.None:
                ShowCosts();
                // set upgrade button
                btnUpgrade.SetStyle(UpgradeButton2.Style.DEFAULT);
                btnUpgrade.SetLabel(Models.i18n.Get("building.upgrade"));
                btnUpgrade.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Passes both the upgrade's money cost and the town's current money to the money display.
    /// </summary>
    void ShowCosts() {
        time.SetBuildingTime(_model.upgradeDuration);
        money.SetValues(_model.upgradeCosts.money, Models.town.wares.money);
        costsContainer.SetActive(true);
    }

    /// <summary>
    /// Example: with 100 seconds between start and end and 25 remaining, progress is 0.75, which P0
    /// formats as about "75 %" (the exact form depends on culture).
    /// </summary>
    void OnSecondTick(double remaining) {

        double duration = (_nextBuilding.dtEnd - _nextBuilding.dtStart).TotalSeconds;
        double progress = 1.0 - (remaining / duration);

        string percent = progress.ToString("P0");
        // Text is assigned only when it changes, which avoids rewriting the UI text on every tick.
        if (percent != upgradeText.text) {
            upgradeText.text = percent;
        }

        string txt = Utilities.FormatTime(remaining);
        if (txt != countdown.text) {
            countdown.text = txt;
        }

        // Checked again on each tick, because whether the ad is offered depends on the remaining
        // time.
        if (VideoReward.IsAvailableInTime(VideoReward.Type.Construction, remaining)) {
            adsContainer.SetActive(true);
            btnUpgrade.SetActive(false);
        } else {
            adsContainer.SetActive(false);
            btnUpgrade.SetActive(true);
        }
    }

    /// <summary>
    /// Current-effect texts show only from level 1 onward, and next-level texts only below max
    /// level. The class-specific setters below may still change these settings.
    /// </summary>
    void SetAdditionalInfo() {
        // default
        defaultEffect.SetActive(false);
        defaultEffectText.SetActive(_model.level > 0);
        defaultEffectNextText.SetActive(_model.level < _con.maxLevel);

        // storage
        storageEffect.SetActive(false);
        storageEffectText.SetActive(_model.level > 0);
        storageEffectNextText.SetActive(_model.level < _con.maxLevel);

        // units
        unitsOverview.SetActive(false);

        // group
        groupInfo.SetActive(false);

        switch (_con.clazz) {
            case "production": SetAdditionalProductionInfo(); break;
            case "storage": SetAdditionalStorageInfo(); break;
            case "energy": SetAdditionalEnergyInfo(); break;
            case "barracks": SetAdditionalUnitsInfo(); break;
            case "training": SetAdditionalTrainingInfo(); break;
            case "hideout": SetAdditionalHideoutInfo(); break;
            case "protection": SetAdditionalProtectionInfo(); break;
            // Buildings with an empty class get extra info only if they are main or clanTent; any
            // other type shows no effect section.
            case "":
                if (_model.type == "main") {
                    SetAdditionalMainInfo();
                }
                if (_model.type == "clanTent") {
                    SetAdditionalClanTentInfo();
                }
                break;
            // An unknown class throws here, so Refresh stops before the lock, cost and upgrade
            // sections are set.
            default: throw new ArgumentException("illegal building class - " + _con.clazz);
        }
    }

    /// <summary>
    /// Shows the clan tent text; the introduction is added only before the tent is built (level 0
    /// or lower).
    /// </summary>
    void SetAdditionalClanTentInfo() {

        string txt = String.Empty;

        // initially
        if (_model.level <= 0) {
            txt += Models.i18n.Get("clanTent.info") + "\n\n";
        }

        txt += Models.i18n.Get("clanTent.prosaicness");

        groupInfo.text = txt;
        groupInfo.SetActive(true);
    }

    void SetAdditionalMainInfo() {

        // show unit information
        unitsOverview.SetActive(true);
    }

    void SetAdditionalProtectionInfo() {
        // The label names the next level, for example level 4 gives the localized word followed by
        // "5: ".
        string currLevelInfo = Models.i18n.Get("level") + " " + (_model.level + 1) + ": ";

        defaultEffect.SetActive(true);
        defaultEffectIcon.sprite = _con.primaryEffectWhiteIcon;
        defaultEffectText.text = _model.GetEffectText(_model.primaryEffect.ToString("N0"));
        defaultEffectNextText.text = currLevelInfo + _model.GetEffectText(_model.nextPrimaryEffect.ToString("N0"));
    }

    /// <summary>
    /// The default section shows production now and at the next level. The storage section compares
    /// stored wares with this building's capacity and fills the bar by that ratio.
    /// </summary>
    void SetAdditionalProductionInfo() {
        string currLevelInfo = Models.i18n.Get("level") + " " + (_model.level + 1) + ": ";

        // default effect - resource production
        defaultEffect.SetActive(true);
        defaultEffectIcon.sprite = _con.primaryEffectWhiteIcon;
        defaultEffectText.text = Models.i18n.Get("outpost.resourceData.text", "prod", _model.primaryEffect.ToString("N0"));
        defaultEffectNextText.text = currLevelInfo + Models.i18n.Get("outpost.resourceData.text", "prod", _model.nextPrimaryEffect.ToString("N0"));

        // storage effect micro equipment
        storageEffect.SetActive(true);
        storageEffectIcon.sprite = _con.secondaryEffectWhiteIcon;
        storageEffectText.text = _model.wares.ToString("N0") + " | " + _model.maxWares.ToString("N0");
        // The next-level line for storage uses nextShelfEffect, not nextPrimaryEffect.
        storageEffectNextText.text = currLevelInfo + _model.nextShelfEffect.ToString("N0");

        storageEffectBar.maxValue = _model.maxWares;
        storageEffectBar.value = _model.wares;
    }

    /// <summary>
    /// Uses town-wide stock and capacity for the resource, not values stored on the building.
    /// </summary>
    void SetAdditionalStorageInfo() {
        string currLevelInfo = Models.i18n.Get("level") + " " + (_model.level + 1) + ": ";

        // default
        if (_con.resource != "money") {
            defaultEffect.SetActive(true);
            defaultEffectNextText.SetActive(false);

            defaultEffectIcon.sprite = scene.ResourceHolder.resourcesWhiteNamed["money"];
            defaultEffectText.SetActive(true);
            defaultEffectText.text = Models.i18n.Get("outpost.sell.price") + ": " + Models.all.FormatTradePrice(_con.resource);
        }

        // storage effect micro equipment
        storageEffect.SetActive(true);
        storageEffectIcon.sprite = _con.primaryEffectWhiteIcon;
        storageEffectBar.maxValue = Models.town.maxWares[_con.resource];
        storageEffectText.text = Models.town.wares[_con.resource].ToString("N0") + " | " + storageEffectBar.maxValue.ToString("N0");
        storageEffectNextText.text = currLevelInfo + _model.nextPrimaryEffect.ToString("N0");

        storageEffectBar.value = Models.town.wares[_con.resource];
    }

    /// <summary>
    /// Defense shows its effect value. The other building in this class compares the battle unit
    /// count with this level's capacity, so with 40 units and capacity 50 the bar is at 80%.
    /// </summary>
    void SetAdditionalUnitsInfo() {
        string currLevelInfo = Models.i18n.Get("level") + " " + (_model.level + 1) + ": ";

        if (_model.type == "defense") {
            defaultEffect.SetActive(true);
            defaultEffectIcon.sprite = _con.primaryEffectWhiteIcon;
            defaultEffectText.text = _model.GetEffectText(_model.primaryEffect.ToString("N0"));
            defaultEffectNextText.text = currLevelInfo + _model.GetEffectText(_model.nextPrimaryEffect.ToString("N0"));
        } else {
            int army = UnitClass.BATTLE.GetUnitCount();

            // storage effect micro equipment
            storageEffect.SetActive(true);
            storageEffectIcon.sprite = _con.primaryEffectWhiteIcon;
            string armyText = army.ToString("N0") + " | " + _model.primaryEffect.ToString("N0");
            storageEffectText.text = _model.GetEffectText(armyText);
            storageEffectNextText.text = currLevelInfo + _model.GetEffectText(_model.nextPrimaryEffect.ToString("N0"));

            // define storage capacity
            storageEffectBar.maxValue = _model.primaryEffect;
            storageEffectBar.value = army;
        }
    }

    /// <summary>
    /// The bar maximum is 1.0, so an energy level of 0.8 fills 80% and reads "80 %". The next value
    /// is computed from the next level's primary effect.
    /// </summary>
    void SetAdditionalEnergyInfo() {
        string currLevelInfo = Models.i18n.Get("level") + " " + (_model.level + 1) + ": ";

        float power = Models.town.GetEnergyLevel();
        float nextPower = Models.town.GetEnergyLevel(_model.nextPrimaryEffect);

        // storage effect micro equipment
        storageEffect.SetActive(true);
        storageEffectIcon.sprite = _con.primaryEffectWhiteIcon;
        storageEffectBar.maxValue = 1.0f;
        storageEffectText.text = power.ToString("P0");
        storageEffectNextText.text = currLevelInfo + nextPower.ToString("P0");

        storageEffectBar.value = power;
    }

    /// <summary>
    /// The default section shows total training points now and at the next level. The bar shows
    /// points spent out of the current total, and its next-level line is hidden.
    /// </summary>
    void SetAdditionalTrainingInfo() {

        string hint = Models.i18n.Get("level") + " " + (_model.level + 1) + ": ";

        // default effect - resource production
        defaultEffect.SetActive(true);
        defaultEffectIcon.sprite = _con.primaryEffectWhiteIcon;
        defaultEffectText.text = Models.i18n.Get("training.points.total", "num", _model.primaryEffect.ToString("N0"));
        defaultEffectNextText.text = hint + Models.i18n.Get("training.points.total", "num", _model.nextPrimaryEffect.ToString("N0"));

        // storage effect micro equipment
        storageEffect.SetActive(true);
        storageEffectIcon.sprite = _con.primaryEffectWhiteIcon;
        storageEffectBar.maxValue = _model.primaryEffect;
        // Both numbers are joined without N0 formatting, unlike the other sections.
        storageEffectText.text = Models.town.trainingPointsSpent + " | " + storageEffectBar.maxValue;
        storageEffectNextText.SetActive(false);

        storageEffectBar.value = Models.town.trainingPointsSpent;
    }

    /// <summary>
    /// Shows the hideout's effect now and at the next level, both through GetEffectText.
    /// </summary>
    void SetAdditionalHideoutInfo() {

        // default effect
        defaultEffect.SetActive(true);
        defaultEffectIcon.sprite = _con.primaryEffectWhiteIcon;
        defaultEffectText.text = _model.GetEffectText(_model.primaryEffect.ToString("N0"));

        string currLevelInfo = Models.i18n.Get("level") + " " + (_model.level + 1) + ": ";
        defaultEffectNextText.text = currLevelInfo + _model.GetEffectText(_model.nextPrimaryEffect.ToString("N0"));
    }

    /// <summary>
    /// Maps the building type to a ware type; a null entry means there is no outpost to open, so
    /// nothing happens.
    /// </summary>
    public void OnUnlockHintClick() {
        string wareType = Constants.Outpost.SHOP_TO_WARETYPE[_model.type];
        if (wareType == null) {
            return;
        }
        Fullscreen.Show<OutpostsPageController>((p) => {
            p.SetType(wareType);
        });
    }
}
}
