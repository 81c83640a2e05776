/*
 * Drives the battle-unit recruiting page. When the page is enabled it turns on unit rendering,
 * runs Refresh and subscribes to Town and User change events; disabling it reverses those steps
 * and stops the countdown timer. Refresh clamps the requested number, shows the cost and time,
 * greys out locked units, fills the unit-count bar and picks the recruit button's label, then
 * stores the number in _num for the click handlers. A town change re-runs Refresh with the slider
 * value and rebuilds the pending-batch countdown. A recruit click then finishes the pending batch
 * with coins, buys the missing resources and starts, or recruits directly.
 */
using System.Collections.Generic;
using drataVio;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.types;
using NextEntry = drataVio.models.types.NextEntry;
using models;
using scene;
using scene.audio;
using scene.ui;
using UnityEngine;
using UnityEngine.UI;
using Slider = UnityEngine.UI.Slider;

namespace prefabs
{
    public class RecruitUnitsPage : Page
    {
        /// <summary>
        /// When maxNum is above zero, the bar is tinted red; otherwise it is tinted blue. The
        /// button is clickable only while a pending batch exists.
        /// </summary>
        [Header("Next")]
        public Image unitCountSliderBackground;
        public Image unitCountSliderFillRect;
        public Button unitCountButton;
        public Text txtNext;

        [Header("Recruiting")]
        public Slider sliderNum; // how many
        public UpgradeButton2 btnRecruit;
        public Text txtNum;

        [Header("Costs")]
        public UpgradeResource money;
        public UpgradeResource time;

        [Header("Units")]
        public Transform unitContainer;
        public Image skin;

        public Slider unitCount;
        public Text unitCountText;

        [Header("Materials")]
        public Material defaultMaterial;
        public Material greyscaleMaterial;

        /// <summary>
        /// Pending battle-unit batch from the town, or null when there is none. OnSecondTick reads
        /// its num.
        /// </summary>
        private Town.NextEntry _nextUnits;
        /// <summary>
        /// Set by ShowNext and released only through ClearTimer, so at most one registered timer
        /// calls OnSecondTick at a time.
        /// </summary>
        private TimerController.Timer _timer;
        /// <summary>
        /// Starts as null, so the first OnUserChanged with a skin set always calls SetSkin.
        /// </summary>
        private string _prevSkin;
        /// <summary>
        /// The clamped count from the last Refresh. The click handlers read this value instead of
        /// the raw slider.
        /// </summary>
        private int _num;

        public override string GetTitle()
        {
            return UnitClass.BATTLE.GetTitle();
        }

        private void OnEnable()
        {
            UiController.EnableRenderUnits();
            // With the default -1, Refresh selects maxNum, so the slider opens at the largest
            // recruitable number.
            Refresh();

            // OnDisable removes these same handlers, so re-enabling the page never subscribes them
            // twice.
            Town.Changed += OnTownChanged;
            User.Changed += OnUserChanged;
        }

        private void OnDisable()
        {
            UiController.EnableRenderUnits(false);

            Town.Changed -= OnTownChanged;
            User.Changed -= OnUserChanged;
            // Stops the countdown so it no longer writes to txtNext while the page is hidden.
            ClearTimer();
        }

        private void ClearTimer()
        {
            // Returns early when no timer is registered, so repeated calls do nothing.
            if (_timer == null) return;
            TimerController.DeregisterTimer(_timer);
            _timer = null;
        }

        private void OnTownChanged()
        {
            // Keeps the player's slider choice, re-clamped to the new maximum, before rebuilding
            // the countdown.
            OnSliderChanged();
            ShowNext();
        }

        private void ShowNext()
        {
            // Drops the previous timer first so a replaced batch does not keep ticking.
            ClearTimer();
            _nextUnits = Models.town.GetNext(NextEntry.Clazz.unitBattle);

            if (_nextUnits == null)
            {
                txtNext.SetActive(false);
                // With no pending batch, the count text is centred; otherwise it moves left to
                // make room for txtNext.
                unitCountText.alignment = TextAnchor.MiddleCenter;
                return;
            }
            
            unitCountText.alignment = TextAnchor.MiddleLeft;
            txtNext.SetActive();

            // Remaining seconds are measured against server time. Calling OnSecondTick at once
            // fills the text before the first timer tick.
            var remaining = (_nextUnits.dtEnd - App.ServerNow).TotalSeconds;
            OnSecondTick(remaining);

            _timer = TimerController.RegisterTimer(_nextUnits.dtEnd, OnSecondTick);
        }

        private void OnSecondTick(double remaining)
        {
            // For example, num 5 and 90 seconds left give "+5 (" followed by FormatTime(90) and
            // ")".
            txtNext.text = "+" + _nextUnits.num + " (" + Utilities.FormatTime(remaining) + ")";
        }

        private void OnUserChanged()
        {
            // The sprite is swapped only when the current skin differs from the last one seen.
            if (Models.user.currentSkin != _prevSkin)
            {
                SetSkin(Models.user.currentSkin);
            }
            _prevSkin = Models.user.currentSkin;
        }

        private void SetSkin(string skinName)
        {
            skin.sprite = Models.con.skinItems[skinName].icon;
        }

        /// <summary>
        /// Update page visuals
        /// </summary>
        /// <param name="num">Units to recruit</param>
        private void Refresh(int num = -1)
        {
            Dictionary<string, RenderUnit> renderUnits = UiController.GetRenderUnits();
            
            UnitClass unitClass = UnitClass.BATTLE;
            Constants.Unit firstUnit = unitClass.GetFirstUnit();

            int maxNum = unitClass.GetRecruitableUnitCount();
            
            int nextCount = unitClass.GetNextUnitCount();

            // Clamp: with maxNum 8, a num of -1 or 12 becomes 8, and a num of 3 stays 3.
            if (num < 0 || num > maxNum)
            {
                num = maxNum;
            }

            // At least one unit is priced, so with num 0 the page still shows one unit's cost. For
            // example, a 30-second duration gives a time of 30.
            int costNum = num > 0 ? num : 1;
            // The cast truncates a fractional total duration.
            int time = (int) (firstUnit.GetDuration() * costNum);
            Ware costs = firstUnit.costs * costNum;

            this.time.SetTime(time);
            money.SetValues(costs.money, Models.town.wares.money);

            // skins
            foreach (Transform entry in unitContainer)
            {
                // Each child's name is the unit key, and it must exist in both Models.con.units
                // and renderUnits.
                Constants.Unit unit = Models.con.units[entry.name];
                bool unlocked = unit.IsUnlocked();

                // Locked units get the greyscale material and their render unit is disabled.
                entry.GetComponent<RawImage>().material = unlocked ? defaultMaterial : greyscaleMaterial;
                renderUnits[entry.name].Enable(unlocked);
            }

            SetSkin(Models.user.currentSkin);

            int unitNum = unitClass.GetUnitCount();
            int unitMaxNum = unitClass.GetMaxUnitCount();
            unitCount.value = unitNum;
            unitCount.maxValue = unitMaxNum;
            unitCountText.text = unitNum + " | " + unitMaxNum;
            unitCountSliderBackground.color = maxNum > 0 ? BraretiaColor.RED_A64 : BraretiaColor.BLUE_A64;
            unitCountSliderFillRect.color = maxNum > 0 ? BraretiaColor.RED : BraretiaColor.BLUE;

            unitCountButton.interactable = nextCount > 0;

            // The style is reset on every pass so the COINS style from an earlier state does not
            // stay.
            btnRecruit.SetStyle(UpgradeButton2.Style.DEFAULT);
            // A count of zero with a pending batch offers to finish the batch for coins. With
            // maxNum 0 the button reports the limit; otherwise it recruits.
            if (num == 0 && nextCount > 0)
            {
                btnRecruit.SetLabel(Models.i18n.Get("buy.confirm.title"));
                btnRecruit.SetStyle(UpgradeButton2.Style.COINS);
            }
            else if (maxNum == 0)
            {
                btnRecruit.SetLabel(Models.i18n.Get("units.limitReached"));
            }
            else
            {
                btnRecruit.SetLabel(Models.i18n.Get("units.recruit"));
            }
            // Clickable when at least one unit is chosen or a pending batch can be finished.
            btnRecruit.interactable = num > 0 || nextCount > 0;

            // The maximum is set before the value so the new value is not held to the old maximum.
            sliderNum.maxValue = maxNum;
            sliderNum.value = num;
            sliderNum.interactable = maxNum > 0;
            _num = num;

            // Uses integer division. With maxNum 10, a value of 6 aligns left and a value of 5
            // aligns right.
            txtNum.alignment = sliderNum.value > maxNum / 2 ? TextAnchor.MiddleLeft : TextAnchor.MiddleRight;
            txtNum.text = "+ " + _num.ToString("N0");
        }

        /// <summary>
        /// Reevaluate the visuals whenever the slider is changed
        /// </summary>
        public void OnSliderChanged()
        {
            // The cast drops any fractional part of the slider's float value.
            Refresh((int) sliderNum.value);
        }

        public void OnFinishUnitsClick()
        {
            // Ignores clicks while the recruit button is disabled, and plays no sound.
            if (!btnRecruit.interactable) return;
            Sound.BUTTON.Play();

            UnitClass unitClass = UnitClass.BATTLE;
            // Acts only when a pending batch exists, asking to confirm its completion coin price.
            if (unitClass.GetNextUnitCount() > 0)
            {
                int coins = unitClass.GetNext().GetCompletionCoins();
                Dialog.ConfirmBuy<DefaultResult>(coins, new FinishNext(
                    new ActionButton(btnRecruit),
                    unitClass.GetNext().nextID
                ));
            }
        }

        public void OnRecruitUnitsClick()
        {
            Sound.BUTTON.Play();
            
            UnitClass unitClass = UnitClass.BATTLE;

            // The same case that Refresh labels as the coin-confirm button.
            if (_num == 0 && unitClass.GetNextUnitCount() > 0)
            {
                int coins = unitClass.GetNext().GetCompletionCoins();
                Dialog.ConfirmBuy<DefaultResult>(coins, new FinishNext(
                    new ActionButton(btnRecruit),
                    unitClass.GetNext().nextID
                ));
                return;
            }
            
            Constants.Unit firstUnit = unitClass.GetFirstUnit();
            int coinsForResources = BuyAndStart.GetCoinsForCost(firstUnit.costs * _num);

            // A positive coin amount for the cost of _num units routes through a buy-and-start
            // confirm dialog instead of a direct recruit.
            if (coinsForResources > 0)
            {
                // For example, a cost of 500 money with 320 in the town shows 180.
                int insufficient = (firstUnit.costs * _num).money - Models.town.wares.money;
                string title = Models.i18n.Get("buyAndStart.units.title");
                string text = Models.i18n.Get("buyAndStart.units.resources", "num", insufficient.ToString("N0"));
                text += "\n" + Models.i18n.Get("buy.confirm.text", "price", coinsForResources.ToString("N0"));

                Dialog.ConfirmBuy<DefaultResult>(coinsForResources, new BuyAndStartUnits(
                    new ActionButton(btnRecruit),
                    unitClass,
                    _num,
                    coinsForResources
                ), title, text);
                return;
            }
            
            // Reached only when no coins are needed for resources.
            new RecruitUnits(
                new ActionButton(btnRecruit),
                unitClass,
                _num
            ).Run();
        }

        public void OnEditSkinClick()
        {
            Sound.BUTTON.Play();
            // Opens the shop fullscreen and switches it to its "skins" page.
            Fullscreen.Show<prefabs.shop.Shop>(p => p.ShowPage("skins"));
        }
    }
}
