/*
 * Shows a ship built up in stages, followed by a finishing effect and a lift-off. A PromiseTimer
 * that Update advances each frame can chain a random wait into a timed build, which calls Progress
 * until Finish and then waits again. Begin, Progress and Finish are also public and take an intro
 * flag that adds a sign and a percentage text. Finish starts DoFinish, which starts LiftOff, only
 * while the GameObject is active.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using drataVio.core;
using drataVio.models;
using RSG;

namespace town.environment
{
    public class ShipConstruction : MonoBehaviour
    {
        private const float FINISH_FX_DURATION = 6f;

        [SerializeField]
        private float _minRandom = 45f;

        [SerializeField]
        private float _maxRandom = 180f;

        [SerializeField]
        private float _buildTime = 10f;

        [SerializeField]
        private Renderer[] stages;

        [SerializeField]
        private ParticleSystem fx;

        [SerializeField]
        private ParticleSystem finish;

        [SerializeField]
        private GameObject introSign;

        [SerializeField]
        private Text introProgress;

        [SerializeField]
        private GameObject liftOffShip;

        [SerializeField]
        private Animator liftOffAnimator;

        /// <summary>
        /// Advanced only from Update, so waits stall whenever this component is not updating.
        /// </summary>
        private IPromiseTimer _timer = new PromiseTimer();

        private void Awake()
        {
            // Everything starts hidden; stages, effects and the lift-off ship appear only through
            // Begin, Progress, Finish and LiftOff.
            Array.ForEach(stages, e => e.SetActive(false));
            fx.SetActive(false);
            finish.SetActive(false);
            introSign.SetActive(false);
            liftOffShip.SetActive(false);
            liftOffAnimator.enabled = false;

            Enable();
        }

        public void Enable()
        {
            // C# events accept duplicate handlers, so each call adds another subscription and each
            // Disable removes one.
            Town.Changed += OnTownChanged;
        }

        public void Disable()
        {
            Town.Changed -= OnTownChanged;
        }

        private void Update()
        {
            _timer.Update(Time.deltaTime);
        }

        private void OnTownChanged()
        {
            Town.Building ui;
        }

        private IPromise WaitForNextShip()
        {
            // Wait length is picked between _minRandom and _maxRandom, 45 to 180 seconds by
            // default.
            float time = UnityEngine.Random.Range(_minRandom, _maxRandom);
            return _timer.WaitFor(time).Then(StartShipConstruction);
        }

        private IPromise StartShipConstruction()
        {
            Begin();
            return _timer.WaitUntil(timeData =>
            {
                // With _buildTime 10 and 2.5 seconds elapsed, progress is 0.25. Once it reaches 1,
                // Finish runs, the wait completes and WaitForNextShip schedules the next build.
                float progress = timeData.elapsedTime / _buildTime;
                Progress(progress);
                if (progress >= 1f)
                {
                    Finish();
                    return true;
                }

                return false;
            }).Then(WaitForNextShip);
        }

        public void Begin(bool isIntro = false)
        {
            if (fx) fx.SetActive(true);
            if (isIntro) introSign.SetActive(true);
        }

        public void Progress(double progress, bool isIntro = false)
        {
            // Progress of 1 or more is left to Finish.
            if (progress >= 1.0 || stages.Length <= 0) return;

            if (isIntro)
            {
                // P0 formats a whole percentage in the current culture, so 0.456 shows as about 46
                // percent.
                introProgress.text = progress.ToString("P0");
            }

            // The last stage is kept out of the loop for Finish. With 4 stages, numStages is 3 and
            // stageWidth 1/3, so progress 0.5 gives activeStage 1: stage 1 shows and stages 0 and
            // 2 hide.
            int numStages = stages.Length - 1;
            float stageWidth = 1f / (float) numStages;
            int activeStage = Mathf.FloorToInt((float) progress / stageWidth);
            for (int i = 0; i < numStages; i++)
            {
                stages[i].SetActive(i == activeStage);
            }
        }

        public void Finish()
        {
            // Show the final stage.
            stages[stages.Length - 1].SetActive(true);
            if (fx) fx.SetActive(false);
            introSign.SetActive(false);

            // Coroutines cannot run on an inactive GameObject, so in that case the effect and
            // lift-off are skipped and the last stage stays shown.
            if (gameObject.activeSelf && finish)
            {
                StartCoroutine(DoFinish());
            }
        }

        private IEnumerator DoFinish()
        {
            finish.SetActive(true);
            // The finish effect runs for 6 seconds. Lift-off follows only if the object is still
            // active.
            yield return new WaitForSeconds(FINISH_FX_DURATION);
            finish.SetActive(false);
            // Trigger lift off.
            if (gameObject.activeSelf)
            {
                StartCoroutine(LiftOff());
            }
        }

        private IEnumerator LiftOff()
        {
            // Hides every stage, the finished one included, while the lift-off ship animates for 9
            // seconds.
            Array.ForEach(stages, e => e.SetActive(false));
            liftOffShip.SetActive(true);
            liftOffAnimator.enabled = true;
            yield return new WaitForSeconds(9f);
            liftOffShip.SetActive(false);
            liftOffAnimator.enabled = false;
        }
    }
}
