/*
 * Shows a loading bar whose displayed progress creeps forward on its own, never drops below the
 * real progress reported through SetProgress, and is capped at 99%.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using Debug = drataVio.core.Logger;

namespace drataVio {
  public class LoadingScreen : MonoBehaviour {
    public Text txtProgress;
    public Image loadingImage;

    private const Single MAX_FAKE_PROGRESS = 0.99f;
    private float _realProgress;
    private float _progress;

    private void Update() {
      //Additional progress
      float targetValue = Mathf.Max(_realProgress, _progress);
      // Each frame adds 30% of the remaining distance per second, scaled by deltaTime. For
      // example, at 0.5 with deltaTime 0.1 the value becomes 0.515, and no value goes above 0.99.
      _progress = Mathf.Min(MAX_FAKE_PROGRESS, targetValue + (Time.deltaTime * ((1.0f - targetValue) * 0.3f)));

      loadingImage.fillAmount = _progress;
      txtProgress.text = _progress.ToString("P0");
    }

    public void SetProgress(Single progress) {
      _realProgress = progress;
    }

    public void Show() {
      _progress = 0.0f;
      _realProgress = 0.0f;
      txtProgress.text = _progress.ToString("P0");

      gameObject.SetActive(true);
    }

    public void Hide() {
      gameObject.SetActive(false);
    }
  }
}
