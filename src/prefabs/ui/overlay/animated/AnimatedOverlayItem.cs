/*
 * Animates one overlay item. SetData stores the AnimatedItem, sets the icon and starts the item at
 * zero scale. Appear grows it to full size and counts its charges up. Disappear flies it to its
 * HUD target while counting that target's value up, growing then shrinking it to nothing on the
 * way. GetFormatter picks the number format from the item's clazz, and that format is used both
 * for the item's own label and for the target's label.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using drataVio.core;
using drataVio.models.types;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace prefabs.ui.overlay.animated
{
    public sealed class AnimatedOverlayItem : MonoBehaviour
    {
        public Image icon;
        public Text charges;

        private Content.AnimatedItem _animatedItem;

        public void SetData(Content.AnimatedItem animatedItem)
        {
            _animatedItem = animatedItem;
            icon.sprite = _animatedItem.sprite;
            charges.text = string.Empty;
            // Zero scale keeps the item invisible until Appear runs.
            transform.localScale = Vector3.zero;
        }

        public IEnumerator Appear(float fadeInDuration, float countUpDuration)
        {
            Func<int, string> formatter = GetFormatter(_animatedItem);

            yield return StartCoroutine(Tools.FadeScale(transform, 0f, 1f, fadeInDuration));

            // Counting is skipped for 0 or 1 charges, since there is nothing to count through.
            if (_animatedItem.charges > 1)
            {
                yield return StartCoroutine(Tools.CountUp(charges, 0, _animatedItem.charges, countUpDuration, formatter));
            }
            // The final value is always written, so the label ends exact whether or not counting
            // ran.
            charges.text = formatter(_animatedItem.charges);
        }

        public IEnumerator Disappear(float duration)
        {
            AnimatedOverlayTarget.Components targetComponents = AnimatedOverlayTarget.GetTargetComponents(_animatedItem.target);
            // The target stays active only for the flight and is switched off again at the end.
            targetComponents.SetActive(true);

            charges.SetActive(false);

            if (targetComponents.text)
            {
                // calc new value
                int old = targetComponents.currentValue - _animatedItem.charges;

                StartCoroutine(Tools.CountUp(targetComponents.text, old, targetComponents.currentValue, duration, GetFormatter(_animatedItem)));
            }

            // Runs alongside MoveTo for the same duration. The item reaches double size halfway,
            // then shrinks to zero as it arrives.
            StartCoroutine(UpAndDown(duration));
            yield return StartCoroutine(Tools.MoveTo(transform, targetComponents.transform.position, duration));

            // reset state
            targetComponents.SetActive(false);
        }

        private IEnumerator UpAndDown(float duration)
        {
            yield return StartCoroutine(Tools.FadeScale(transform, 1f, 2f, duration*0.5f));
            // Not awaited; its half duration ends as MoveTo does.
            StartCoroutine(Tools.FadeScale(transform, 2f, 0f, duration*0.5f));
        }

        /// <summary>
        /// An unknown clazz logs a warning and falls back to the plain number format.
        /// </summary>
        private Func<int, string> GetFormatter(Content.AnimatedItem animatedItem)
        {
            switch (animatedItem.clazz)
            {
                case "booster":
                case "production":
                case "durationItem":
                case "bikeItemChoice":
                case "avatarItemChoice":
                    return numTimesFormatter;

                case "constructionTime":
                    return timeFormatter;

                case "resource":
                    return shortNumFormatter;

                case "units":
                    return numFormatter;

                case "decoration":
                    // Decorations show no number at all.
                    return emptyFormatter;

                case "building":
                case "other":
                case "virtual":
                    return plusNumFormatter;

                default:
                    Debug.LogWarning("animatedItem clazz = " + animatedItem.clazz + ", type = " + animatedItem.type + " using fallback format");
                    return numFormatter;
            }
        }

        private string timeFormatter(int v)
        {
            return Utilities.FormatTime(v);
        }

        private string numFormatter(int v)
        {
            return v.ToString("N0");
        }

        private string numTimesFormatter(int v)
        {
            // 3 becomes "3 x".
            return v.ToString("N0") + " x";
        }

        private string plusNumFormatter(int v)
        {
            // 5 becomes "+ 5".
            return "+ " + v.ToString("N0");
        }

        private string emptyFormatter(int v)
        {
            return string.Empty;
        }

        private string shortNumFormatter(int v)
        {
            // Uses the same short form as the target labels in AnimatedOverlayTarget, so resource
            // counts match.
            return Utilities.ShortNum(v);
        }
    }
}
