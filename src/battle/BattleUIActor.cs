/*
 * Drives one side of the unit face-off panel: type icon and slider coloured by party, a count
 * text, and a damage popup per hit. SetData binds a unit model and subscribes to its DamageEvent;
 * each event refreshes the count, replaces the popups with a new one and starts a coroutine that
 * reveals and fades it after a delay.
 */
using drataVio.models;
using UnityEngine;
using System.Collections;
using models;
using drataVio.core;
using UnityEngine.UI;

namespace battle
{
    public class BattleUIActor : MonoBehaviour
    {
        [Header("Basic Info")] public Image typeIcon;
        public Slider unitCountSlider;
        public Image unitCountSliderFill;
        public Image unitCountSliderBackground;
        public Text count;

        [Header("Damage")] public Animator damageAnimator;
        public GameObject damageContainer;
        public GameObject damagePrefab;

        private UnitModel _model;
        private bool _damageEvent;
        private bool _amountChanged;

        /** unity */
        void OnDisable()
        {
            ClearEvents();
            // Popups are removed so none remain when the panel is enabled again.
            foreach (Transform child in damageContainer.transform)
                Destroy(child.gameObject);
        }

        /** private */
        private void ClearEvents()
        {
            // The flag keeps the unsubscribe from running against a model that was never bound.
            if (!_damageEvent) return;
            _model.DamageEvent -= OnDamageEvent;
            _damageEvent = false;
        }

        /** public */
        public void SetData(UnitModel model)
        {
            ClearEvents();
            _model = model;
            var unit = Models.con.units[model.type];

            typeIcon.sprite = unit.typeIcon;
            typeIcon.color = _model.partyType == BattlePartyType.OPPONENT ? BraretiaColor.RED : BraretiaColor.BLUE;
            unitCountSlider.minValue = 0;
            // The slider spans 0 to the start amount, so it drains as the amount falls.
            unitCountSlider.maxValue = model.startAmount;
            unitCountSliderFill.color = _model.partyType == BattlePartyType.OPPONENT ? BraretiaColor.RED : BraretiaColor.BLUE;
            unitCountSliderBackground.color =
                _model.partyType == BattlePartyType.OPPONENT ? BraretiaColor.RED_A64 : BraretiaColor.BLUE_A64;
            UpdateAmountValue();

            _model.DamageEvent += OnDamageEvent;
            _damageEvent = true;
        }

        private void OnDamageEvent(Constants.Unit origin, int damage)
        {
            UpdateAmountValue();

            // Destroy other damage prefabs
            foreach (Transform child in damageContainer.transform)
                Destroy(child.gameObject);

            // Instantiate damage prefab
            var damageUi = damageContainer.AddInstance<BattleUiDamage>(damagePrefab);
            damageUi.SetData(damage);
            // Unity defers Destroy to frame end, so popups destroyed just above still count in
            // childCount; the wait is 500 ms per child beyond the first, e.g. three children give
            // 1000 ms.
            StartCoroutine(FadeOutDamage(damageUi, 500 * (damageContainer.transform.childCount - 1)));
        }

        private IEnumerator FadeOutDamage(BattleUiDamage damageUi, int waitForMillis)
        {
            damageUi.SetActive(false); // just to be sure
            // Wait for it
            yield return new WaitForSeconds(waitForMillis * 0.001f);
            damageAnimator.SetTrigger("AmountWiggle");
            damageUi.SetActive();
            damageUi.FadeOut();
        }

        private void UpdateAmountValue()
        {
            unitCountSlider.value = _model.amount;
            // A count of zero shows the localized "dead" text instead of the number.
            count.text = _model.amount == 0 ? Models.i18n.Get("dead") : _model.amount.ToString();
        }
    }
}
