/*
 * Fades a full-screen image between clear and black and exposes each fade as a promise. A fade
 * activates the object, lerps the colour over about 0.56 seconds (1 / 1.8), then deactivates the
 * object and resolves. An active object therefore means a fade is running.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using RSG;
using System;

namespace scene.ui {
    public class ScreenFader : MonoBehaviour {
        public const Single FADE_SPEED = 1.8f;
        public Image background;

        private IEnumerator DoFade(Color fromColor, Color toColor, IPendingPromise promise) {
            var progress = 0f;
            // Lerp clamps progress above 1, so the last pass lands exactly on toColor before
            // breaking.
            while(true) {
            	background.color = Color.Lerp(fromColor, toColor, progress);
                if(progress >= 1) break;
                yield return null;
                progress += FADE_SPEED * Time.deltaTime;
            }
            gameObject.SetActive(false);
            promise.Resolve();
        }

        public IPromise FadeIn() {
            // activeSelf serves as the busy flag; if the object is active for any reason, the fade
            // is rejected.
            if(gameObject.activeSelf)
                return Promise.Rejected(new InvalidOperationException("screen fader is still active"));
            var p = new Promise();
            gameObject.SetActive(true);
            StartCoroutine(DoFade(Color.black, Color.clear, p));
            return p;
        }

	    public IPromise FadeOut() {
	        if(gameObject.activeSelf)
	            return Promise.Rejected(new InvalidOperationException("screen fader is still active"));
		    var p = new Promise();
		    gameObject.SetActive(true);
		    StartCoroutine(DoFade(Color.clear, Color.black, p));
            return p;
	    }
	}
}
