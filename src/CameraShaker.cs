/*
 * Shakes the object by offsetting its local position and roll with Perlin noise for a set time.
 * Shake records the current local pose, replaces any argument left at -1 (or a null curve) with
 * the public defaults and starts one coroutine; while it runs, further Shake calls are ignored.
 * Each frame the coroutine scales the noise by the damper curve sampled at elapsed/duration. At
 * the end it restores the recorded position and clears the handle, and MayStopImmediately also
 * clears the handle when it stops the coroutine early.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

public class CameraShaker : MonoBehaviour
{
    Coroutine _coroutine;

    public float defaultMagnitude = 0.032f;
    public float defaultDuration = 0.3f;
    public float defaultShakeSpeed = 10.0f;
    /// <summary>
    /// Damper at full strength at the start, 0.33 at 90% of the duration and 0 at the end.
    /// </summary>
    public AnimationCurve defaultCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.9f, 0.33f, -2f, -2f), new Keyframe(1, 0, -5.65f, -5.65f));
    public float rotationAmount = 100f;

    Vector3 _originalPosition = Vector3.zero;
    Vector3 _originalRotation = Vector3.zero;

    #region API

    public void Shake(float magnitude = -1, float duration = -1, float shakeSpeed = -1, AnimationCurve damper = null)
    {
        if (_coroutine != null)
            return;

        _originalPosition = transform.localPosition;
        _originalRotation = transform.localRotation.eulerAngles;

        if (magnitude.Equals(-1))
            magnitude = defaultMagnitude;

        if (duration.Equals(-1))
            duration = defaultDuration;

        if (shakeSpeed.Equals(-1))
            shakeSpeed = defaultShakeSpeed;

        if (damper == null)
            damper = defaultCurve;

        _coroutine = StartCoroutine(Shaking(magnitude, duration, shakeSpeed, damper));
    }

    #endregion

    #region Helper methods

    private IEnumerator Shaking(float magnitude, float duration, float shakeSpeed, AnimationCurve damper)
    {
        float elapsed = 0f;

        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            float dampedMagnitude =  damper != null ? damper.Evaluate(elapsed / duration) * magnitude : magnitude;

            // PerlinNoise returns roughly 0..1, so subtracting half the magnitude centres each
            // offset on zero. With the default 0.032 the offset stays near ±0.016, and z times
            // rotationAmount 100 gives about ±1.6 degrees of roll.
            float x = Mathf.PerlinNoise(Time.time * shakeSpeed, 0) * dampedMagnitude - dampedMagnitude / 2.0f;
            float y = Mathf.PerlinNoise(0, Time.time * shakeSpeed) * dampedMagnitude - dampedMagnitude / 2.0f;
            float z = Mathf.PerlinNoise(0.5f, Time.time * shakeSpeed * 0.5f) * dampedMagnitude - dampedMagnitude / 2.0f;

            transform.localPosition = new Vector3(_originalPosition.x + x, _originalPosition.y + y, _originalPosition.z);
            transform.localRotation = Quaternion.Euler(_originalRotation + new Vector3(0, 0, z * rotationAmount));

            yield return null;
        }

        transform.localPosition = _originalPosition;
        _coroutine = null;
    }

    public void MayStopImmediately()
    {
        if (_coroutine != null)
        {
            StopCoroutine(_coroutine);
            _coroutine = null;
        }
    }

    #endregion
}
