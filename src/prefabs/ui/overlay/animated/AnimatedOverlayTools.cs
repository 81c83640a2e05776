/*
 * Coroutines that tween a graphic's alpha, a transform's uniform scale or position, or a number in
 * a text over a given duration. Each loop adds Time.deltaTime, lerps by elapsed time divided by
 * duration and waits a frame. After the loop it writes the exact end value, so the result does not
 * depend on frame timing.
 */
#region

using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace prefabs.ui.overlay.animated
{
    public static class Tools
    {
        public static IEnumerator FadeAlpha(Graphic image, float start, float end, float duration)
        {
            // With a duration of 0 the loop never runs, so only the end value is written.
            float invDuration = 1.0f/duration;
            float currentTime = 0.0f;
            Color c = image.color;
            while (currentTime < duration)
            {
                currentTime += Time.deltaTime;
                // Mathf.Lerp clamps t to 0..1, so a last frame past the duration cannot overshoot.
                c.a = Mathf.Lerp(start, end, currentTime*invDuration);
                image.color = c;
                yield return null;
            }
            c.a = end;
            image.color = c;
        }

        public static IEnumerator FadeScale(Transform target, float start, float end, float duration)
        {
            float invDuration = 1.0f/duration;
            // Only x and y are animated; z keeps the current scale.
            Vector3 startVector = new Vector3(start, start, target.localScale.z);
            Vector3 endVector = new Vector3(end, end, target.localScale.z);
            float currentTime = 0.0f;
            while (currentTime < duration)
            {
                currentTime += Time.deltaTime;
                target.localScale = Vector3.Lerp(startVector, endVector, currentTime*invDuration);
                yield return null;
            }
            target.localScale = endVector;
        }

        public static IEnumerator CountUp(Text target, int start, int end, float duration, Func<int, string> formatter)
        {
            float invDuration = 1.0f/duration;
            float currentTime = 0.0f;
            while (currentTime < duration)
            {
                currentTime += Time.deltaTime;
                // From 450 to 500 over 0.3 s, at 0.15 s this shows 475.
                float v = Mathf.Lerp(start, end, currentTime*invDuration);
                target.text = formatter(Mathf.RoundToInt(v));
                yield return null;
            }
            target.text = formatter(end);
        }

        public static IEnumerator MoveTo(Transform transform, Vector3 targetPosition, float duration)
        {
            float invDuration = 1.0f/duration;
            // The world position is captured once, so the path runs straight from where the item
            // was when the move began.
            Vector3 startPosition = transform.position;
            float currentTime = 0.0f;
            while (currentTime < duration)
            {
                currentTime += Time.deltaTime;
                transform.position = Vector3.Lerp(startPosition, targetPosition, currentTime*invDuration);
                yield return null;
            }
            transform.position = targetPosition;
        }
    }
}
