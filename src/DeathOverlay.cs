/*
 * Shows a full-screen death texture that flashes up and then fades out. Run cancels any fade still
 * waiting on the shared promise timer and enables the effect. On each timer tick it sets intensity
 * from the curve at the elapsed seconds, and disables the component once intensity reaches zero.
 */
using drataVio;
using RSG;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class DeathOverlay : ScreenOverlay
{
    /// <summary>
    /// Rises from 1.6 to 1.93 at 0.15 s, then falls to 0 at 1.17 s, which ends the fade.
    /// </summary>
    private static readonly AnimationCurve fadeOutCurve = new AnimationCurve(
        new Keyframe(0f, 1.6f, 0f, 0f),
        new Keyframe(0.15f, 1.93f, -5.24f, -5.24f),
        new Keyframe(1.17f, 0f, 0f, 0f)
    );

    public Texture2D _defaultDeathTexture;

    #region Member variables

    private IPromise _pendingPromise;

    #endregion

    #region API

    public void SetAlternativeTexture(Texture2D alternativeTexture)
    {
        this.texture = alternativeTexture;
    }

    public void ResetTexture()
    {
        this.texture = _defaultDeathTexture;
    }

    public void Run()
    {
        if (_pendingPromise != null)
        {
            App.promiseTimer.Cancel(_pendingPromise);
            _pendingPromise = null;
        }

        enabled = true;
        intensity = fadeOutCurve.Evaluate(0);
        
        _pendingPromise = App.promiseTimer.WaitUntil(timeData =>
            {
                intensity = fadeOutCurve.Evaluate(timeData.elapsedTime);
                return intensity <= 0f;
            })
            .Then(() => { enabled = false; });
    }

    #endregion
}
